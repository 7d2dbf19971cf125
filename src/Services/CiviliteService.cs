/*
 * Service that calls CiviliteRepository.getList with a null argument and returns its Civilite list
 * unchanged.
 */
using Locations_api.Repositories.SettingsRepositories;
using Locations_api.Shared;
using Locations_api.Models.Settings;

namespace Locations_api.Services;
[Service]
public class CiviliteService
{

    private readonly CiviliteRepository civiliteRepository;

    public CiviliteService(CiviliteRepository civiliteRepository)
    {
        this.civiliteRepository = civiliteRepository;
    }

    public List<Civilite> getList()
    {
        return civiliteRepository.getList(null);
    }

}
