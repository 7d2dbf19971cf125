/*
 * Holds one line of an accounting statement: its section ids, label, amount, cumulation code and
 * display order.
 */
namespace Locations_api.Dtos.LmnpDtos;

public class EtatCptaDto
{
    public int idrubrique {get;set;}
    public int idcptecpta {get;set;}
    public int idrubrique2 {get;set;}
    public string libellerubrique {get;set;}
    public int idetatcpta{get;set;}
    public double montant {get;set;}
    public string cdcumul{get;set;}
    public int nuordre {get;set;}
}
