/*
 * Holds one general-ledger entry: row number, date, account, labels, amount and direction.
 */
namespace Locations_api.Dtos.LmnpDtos;

public class GrandLivreDto
{
    public int numrow { get; set; }
    public DateTime dtecriture { get; set; }
    public int nucpte { get; set; }
    public string libellecptecpta { get; set; }
    public string libelleecriture { get; set; }
    public double mtecriture { get; set; }
    public string sens {get; set; }
}
