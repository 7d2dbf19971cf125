/*
 * Extends LocEmprunt with the nullable libellemnemo text, a field also found in CpteBanque.
 */
namespace Locations_api.Models.Finances;

public class LocEmpruntDto : LocEmprunt {
    public string? libellemnemo {get; set;}
}
