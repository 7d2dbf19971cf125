/*
 * Data holder whose key idpcite is a nullable string, the same type as MtPaiement.pcite.
 */
namespace Locations_api.Models.Finances;

public class Pcite {
    public String? idpcite { get; set; }
    public String libelle { get; set; }
}
