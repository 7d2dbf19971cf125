/*
 * Manages payment types and their links to rentals: the global catalogue, the main types of a
 * rental, and creating types. It also links a type to a rental and removes such links, either as a
 * whole or per detail, all through TypPaiementService.
 */
using Locations_api.Dtos.PaiementDtos;
using Locations_api.Models.Finances;
using Locations_api.Services.FinancesServices;
using Microsoft.AspNetCore.Mvc;

namespace Locations_api.Controllers.FinancesControllers;

[ApiController]
[Route("[controller]")]
public class TypPaiementController : ControllerBase
{
    private readonly TypPaiementService typPaiementService;

    public TypPaiementController(TypPaiementService typPaiementService)
    {
        this.typPaiementService = typPaiementService;
    }

    [HttpGet]
    [Route("/api/finances/typpaiement/list")]
    public List<TypPaiement> getList()
    {
        return typPaiementService.getList();
    }

    [HttpGet]
    [Route("/api/finances/typpaiement/mainlist/{idlocation}")]
    public List<TypPaiement> getMainList(int idlocation)
    {
        return typPaiementService.getMainList(idlocation);
    }

    [HttpPost]
    [Route("/api/finances/typpaiement/save")]
    public TypPaiement ajoutTypPaiement([FromBody] TypPaiement typPaiement)
    {
        return typPaiementService.ajoutTypPaiement(typPaiement);
    }

    [HttpPost]
    [Route("/api/finances/typpaiement/loc/save")]
    public LocTypPaiement ajoutLocTypPaiement([FromBody] LocTypPaiement locTypPaiement)
    {
        return typPaiementService.ajoutLocTypPaiement(locTypPaiement);
    }

    [HttpDelete]
    [Route("/api/finances/typpaiement/loc/delete/{idlocation}/{idtyppaiement}")]
    public void supprimerLocTypPaiement(int idlocation, int idtyppaiement)
    {
        // Both delete routes take the rental id first. This one removes a link by payment type id;
        // the next removes it by a detail id. The two routes differ only in the /delete versus
        // /deletedetail segment.
        typPaiementService.supprimerLocTypPaiement(idlocation, idtyppaiement);
    }

    [HttpDelete]
    [Route("/api/finances/typpaiement/loc/deletedetail/{idlocation}/{idtyppaiementdetail}")]
    public void supprimerLocTypPaiementDetail(int idlocation, int idtyppaiementdetail)
    {
        typPaiementService.supprimerLocTypPaiementDetail(idlocation, idtyppaiementdetail);
    }

    [HttpGet]
    [Route("/api/finances/typpaiement/loc/list/{idlocation}")]
    public List<LocTypPaiementDto> getListLocTypPaiement(int idlocation)
    {
        // Unlike getMainList, this returns LocTypPaiementDto objects rather than TypPaiement
        // models.
        return typPaiementService.getListLocTypPaiement(idlocation);
    }
}
