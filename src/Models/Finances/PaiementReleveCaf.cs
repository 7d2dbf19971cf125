/*
 * Pairs idreleve with idpaiement; ReleveCaf names its own key idrelevecaf.
 */
namespace Locations_api.Models.Finances;

public class PaiementReleveCaf {
    public Int32 idreleve { get; set; }
    public Int32 idpaiement { get; set; }
}
