/*
 * Manages payment types and their links to locations by passing each call on to one of two
 * repositories. getList passes a null filter for all types. New types go through
 * saveWithSequenceOrUpdate, while location links go through a plain save. Links are removed either
 * by location and payment type or by location and a type detail id, and getListLocTypPaiement
 * returns a location's links as DTOs.
 */
using Locations_api.Dtos.PaiementDtos;
using Locations_api.Models.Finances;
using Locations_api.Repositories.FinancesRepositories;
using Locations_api.Shared;

namespace Locations_api.Services.FinancesServices;

[Service]
public class TypPaiementService
{
    private readonly TypPaiementRepository typPaiementRepository;
    private readonly LocTypPaiementRepository locTypPaiementRepository;

    public TypPaiementService(TypPaiementRepository typPaiementRepository, LocTypPaiementRepository locTypPaiementRepository)
    {
        this.typPaiementRepository = typPaiementRepository;
        this.locTypPaiementRepository = locTypPaiementRepository;
    }

    public List<TypPaiement> getList()
    {
        return typPaiementRepository.getList(null);
    }

    public List<TypPaiement> getMainList(int idLocation)
    {
        // The selection for the given location is made entirely in the repository.
        return typPaiementRepository.getMainList(idLocation);
    }

    public TypPaiement ajoutTypPaiement(TypPaiement typPaiement)
    {
        return typPaiementRepository.saveWithSequenceOrUpdate(typPaiement);
    }

    public LocTypPaiement ajoutLocTypPaiement(LocTypPaiement locTypPaiement)
    {
        // This goes through save rather than saveWithSequenceOrUpdate, and returns what the
        // repository hands back.
        return locTypPaiementRepository.save(locTypPaiement);
    }

    public void supprimerLocTypPaiement(int idLocation, int idTypPaiement)
    {
        // Removes the link for this location and payment type.
        locTypPaiementRepository.supprimerLocTypPaiement(idLocation, idTypPaiement);
    }

    public void supprimerLocTypPaiementDetail(int idLocation, int idTypPaiementDetail)
    {
        // Removes the link for this location and payment type detail.
        locTypPaiementRepository.supprimerLocTypPaiementDetail(idLocation, idTypPaiementDetail);
    }
    
    public List<LocTypPaiementDto> getListLocTypPaiement(int idlocation)
    {
        return locTypPaiementRepository.getListLocTypPaiement(idlocation);
    }
}
