/*
 * Gives UsageLocaux entities data access only through the inherited base repository.
 */
using Locations_api.Models.Locataire;
using Locations_api.Shared;

namespace Locations_api.Repositories.LocataireRepositories
{
    [Repository]
    public class UsageLocauxRepository : BaseRepository<UsageLocaux>
    {
    }
}
