/*
 * Adds no queries of its own; any data access for DureeContrat comes from
 * BaseRepository<DureeContrat>.
 */
using Locations_api.Models.Locataire;
using Locations_api.Shared;

namespace Locations_api.Repositories.LocataireRepositories
{
    [Repository]
    public class DureeContratRepository : BaseRepository<DureeContrat>
    {
        #region Constructor

        public DureeContratRepository()
        {
        }
        #endregion

    }


}
