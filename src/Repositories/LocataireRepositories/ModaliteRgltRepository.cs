/*
 * Adds no queries of its own; any data access for ModaliteRglt comes from
 * BaseRepository<ModaliteRglt>.
 */
using Locations_api.Models.Locataire;
using Locations_api.Shared;

namespace Locations_api.Repositories.LocataireRepositories
{
    [Repository]
    public class ModaliteRgltRepository : BaseRepository<ModaliteRglt>
    {
        #region Constructor

        public ModaliteRgltRepository()
        {
        }
        #endregion

    }
}
