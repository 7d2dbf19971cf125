/*
 * Data holder for one Facture row with the decimals mtfacture, mtfacturereel and mtfrslivr, a
 * date, and optional scan and nufact text.
 */
namespace Locations_api.Models.Finances;

public class Facture {
    public Int32 idfacture { get; set; }
    public Int32 idlocation { get; set; }
    public String enseigne { get; set; }
    public DateTime date { get; set; }
    public decimal mtfacture { get; set; }
    public decimal mtfacturereel { get; set; }
    public decimal mtfrslivr { get; set; }
    /// <summary>
    /// iddoc and idamort are nullable, so a Facture can have no value for either key.
    /// </summary>
    public Int32? iddoc { get; set; }
    public String? scan { get; set; }
    public String? nufact { get; set; }
    public Int32? idamort { get; set; }
}
