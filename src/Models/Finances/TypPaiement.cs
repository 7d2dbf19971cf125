/*
 * Data holder with an idtyppaiement key, libelle, an integer coefmulti, a color string and an
 * optional cdrepart.
 */
namespace Locations_api.Models.Finances;

public class TypPaiement {
    public Int32 idtyppaiement { get; set; }
    public String libelle { get; set; }
    public Int32 coefmulti { get; set; }
    public string color { get; set; }
    public string? cdrepart { get; set; }
}
