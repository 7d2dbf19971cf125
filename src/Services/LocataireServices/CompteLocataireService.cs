/*
 * Service that forwards an idlocation and an optional idlocataire to CompteLocataireRepository.get
 * and returns its CompteLocataire list.
 */
using Locations_api.Dtos.LocataireDtos;
using Locations_api.Repositories.LocataireRepositories;
using Locations_api.Shared;

namespace Locations_api.Services.LocataireServices;
[Service]
public class CompteLocataireService
{
    private readonly CompteLocataireRepository compteLocataireRepository;

    public CompteLocataireService(CompteLocataireRepository compteLocataireRepository)
    {
        this.compteLocataireRepository = compteLocataireRepository;
    }

    /// <summary>
    /// idlocataire defaults to 0 when a caller omits it; both values reach
    /// CompteLocataireRepository.get unchanged.
    /// </summary>
    public List<CompteLocataire> get(int idlocation, int idlocataire = 0)
    {
        return compteLocataireRepository.get(idlocation, idlocataire);
    }
}
