/*
 * Data holder of three integers pairing idtyppaiement and idtyppaiementorig with an idlocation.
 */
namespace Locations_api.Models.Finances;

public class LocTypPaiement {
    public Int32 idtyppaiement { get; set; }
    public Int32 idtyppaiementorig { get; set; }
    public Int32 idlocation { get; set; }
}
