/*
 * Repository for PaiementReleveCaf with only the members its base class gives.
 */
using Locations_api.Models.Finances;
using Locations_api.Shared;

namespace Locations_api.Repositories.Lmnp
{
    [Repository]
    public class PaiementReleveCafRepository : BaseRepository<PaiementReleveCaf>
    {
    }
}
