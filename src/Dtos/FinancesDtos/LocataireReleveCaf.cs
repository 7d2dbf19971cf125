/*
 * Adds the location's short label to a tenant row.
 */
using Locations_api.Models.Locataire;

namespace Locations_api.Dtos.FinancesDtos;

public class LocataireReleveCaf : Models.Locataire.Locataire
{
    public string libellemnemo { get; set; }
    
}
