/*
 * Data holder for one Amort row with dtdebut, dureeamort and the decimal mtamort, carrying
 * idlocation and idcomposant keys to other records.
 */
namespace Locations_api.Models.Finances;

public class Amort{
        
    public Int32 idamort { get; set; }
    public Int32 idlocation { get; set; }
    public String libelle { get; set; }
    public Int32 idcomposant { get; set; }
    public DateTime dtdebut { get; set; }
    public Int32 dureeamort { get; set; }
    public decimal mtamort { get; set; }
}
