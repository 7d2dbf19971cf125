/*
 * Data holder for one dtech date of an Emprunt, found by idemprunt, holding the decimals kamorti,
 * interets, assurance and txemprunt.
 */
namespace Locations_api.Models.Finances;

public class Mensualite {
    public Int32 idemprunt { get; set; }
    public decimal kamorti { get; set; }
    public decimal interets { get; set; }
    public decimal assurance { get; set; }
    public decimal txemprunt { get; set; }
    public DateTime dtech { get; set; }
}
