/*
 * Adds the statement's payment lines to a ReleveCaf.
 */
using Locations_api.Models.Finances;

namespace Locations_api.Dtos.FinancesDtos;

public class ReleveCafDto : ReleveCaf
{
    public List<PaiementReleveCafDto> listPaiementReleveCaf { get; set; }
}
