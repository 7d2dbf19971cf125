/*
 * Repository for PaiementReleveCaf rows with no members beyond its base class.
 */
using Locations_api.Models.Finances;
using Locations_api.Shared;

namespace Locations_api.Repositories.FinancesRepositories
{
    [Repository]
    public class PaiementReleveCafRepository : BaseRepository<PaiementReleveCaf>
    {
    }
}
