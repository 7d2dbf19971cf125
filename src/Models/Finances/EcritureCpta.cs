/*
 * Data holder for one EcritureCpta row, placed in a journal by idjournalcpta and nupiece, with
 * nucpte, sens, libelle and the decimal montant, plus dtecriturecpta and dtsaisie dates.
 */
namespace Locations_api.Models.Finances;

public class EcritureCpta {
    public Int32 idecriturecpta { get; set; }
    public Int32 idjournalcpta { get; set; }
    public Int32 nupiece { get; set; }
    public DateTime dtecriturecpta { get; set; }
    /// <summary>
    /// nucpte is an Int32 here, matching CpteCpta.nucpte, not the string nucpte in CpteBanque.
    /// </summary>
    public Int32 nucpte { get; set; }
    public String sens { get; set; }
    public String libelle { get; set; }
    public decimal montant { get; set; }
    public Int32 idlocation { get; set; }
    public DateTime dtsaisie { get; set; }
    
}
