/*
 * Service that hands the idlocataire it receives to AssuranceLocataireRepository.getList and
 * returns that Assurance list as is. The class is spelled AssurancelocataireService, with a
 * lowercase l.
 */
using Locations_api.Models.Locataire;
using Locations_api.Repositories.LocataireRepositories;
using Locations_api.Repositories.ToolsRepositories;
using Locations_api.Shared;

namespace Locations_api.Services.LocataireServices;

[Service]
public class AssurancelocataireService
{
    private readonly AssuranceLocataireRepository assuranceLocataireRepository;

    public AssurancelocataireService(AssuranceLocataireRepository assuranceLocataireRepository)
    {
        this.assuranceLocataireRepository = assuranceLocataireRepository;
    }

    public List<Assurance> getList(int idlocataire)
    {
        return assuranceLocataireRepository.getList(idlocataire);
    }

}
