using Locations_api.Models.Banque;
using Locations_api.Shared;

namespace Locations_api.Repositories
{
    /// <summary>
    /// All data access comes from BaseRepository&lt;Bq&gt;.
    /// </summary>
    [Repository]
    public class BanqueRepository : BaseRepository<Bq>
    {
    }

    /// <summary>
    /// All data access comes from BaseRepository&lt;CpteBanque&gt;.
    /// </summary>
    [Repository]
    public class CpteBanqueRepository : BaseRepository<CpteBanque>
    {
    }
}
