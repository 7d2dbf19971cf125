/*
 * Data holder linking an idlocation to an idemprunt with the decimal txrepart.
 */
namespace Locations_api.Models.Finances;

public class LocEmprunt {
    public int idlocemprunt { get; set; }
    public Int32 idlocation { get; set; }
    public Int32 idemprunt { get; set; }
    public decimal txrepart { get; set; }
}
