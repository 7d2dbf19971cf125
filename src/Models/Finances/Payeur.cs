/*
 * Data holder with an int idpayeur key, the name Paiement.idpayeur uses, and libelle.
 */
namespace Locations_api.Models.Finances;

public class Payeur {
    public int idpayeur { get; set; }
    public String libelle { get; set; }
}
