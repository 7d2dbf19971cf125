/*
 * Adds no queries of its own; any data access for Mobilier comes from BaseRepository<Mobilier>.
 */
using Locations_api.Models.Location;
using Locations_api.Shared;

namespace Locations_api.Repositories.LocationRepositories
{
    [Repository]
    public class MobilierRepository : BaseRepository<Mobilier>
    {
        #region Constructor

        public MobilierRepository()
        { }
        #endregion
    }

}
