/*
 * Data holder for one RubriqueEtatCpta under an EtatCpta (by idetatcpta), with an integer nuordre,
 * the strings cdcumul, cond and cdpartage, and idrubriqueouter.
 */
namespace Locations_api.Models.Finances;

public class RubriqueEtatCpta {
    public Int32 idrubrique { get; set; }
    public Int32 idetatcpta { get; set; }
    public String libelle { get; set; }
    public Int32 nuordre { get; set; }
    public String cdcumul { get; set; }
    public String cond { get; set; }
    public String cdpartage { get; set; }
    public Int32 idrubriqueouter { get; set; }
}
