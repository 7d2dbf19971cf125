/*
 * Pairs a location id with a list of payment types while also being a payment type itself.
 */
using Locations_api.Models.Finances;

namespace Locations_api.Dtos.PaiementDtos;

public class LocTypPaiementDto : TypPaiement
{
    public List<TypPaiement> typpaiement { get; set; }
    public int idlocation { get; set; }
}
