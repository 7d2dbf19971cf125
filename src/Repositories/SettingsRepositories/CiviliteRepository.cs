/*
 * Adds no queries of its own; any data access for Civilite comes from BaseRepository<Civilite>.
 */
using Locations_api.Models.Settings;
using Locations_api.Shared;

namespace Locations_api.Repositories.SettingsRepositories
{
    [Repository]
    public class CiviliteRepository : BaseRepository<Civilite>
    {
        #region Constructor

        public CiviliteRepository()
        {
        }
        #endregion

    }
}
