/*
 * Handles loans over HTTP: listing them, the Mensualite schedule of one loan, and the rentals a
 * loan is tied to. It also saves or deletes loans and their rental links, all through
 * EmpruntService.
 */
using Locations_api.Dtos.FinancesDtos;
using Locations_api.Models.Finances;
using Locations_api.Services.FinancesServices;
using Microsoft.AspNetCore.Mvc;

namespace Locations_api.Controllers.FinancesControllers;

[ApiController]
[Route("[controller]")]
public class EmpruntController : ControllerBase
{
    private readonly EmpruntService empruntService;

    public EmpruntController(EmpruntService empruntService)
    {
        this.empruntService = empruntService;
    }

    [HttpGet]
    [Route("/api/finances/emprunt/list")]
    public List<EmpruntDto> getListEmprunt()
    {
        return empruntService.getListEmprunt();
    }

    [HttpGet]
    [Route("/api/finances/emprunt/echeancier/{idemprunt}")]
    public List<Mensualite> getEcheancier(int idemprunt)
    {
        return empruntService.getEcheancier(idemprunt);
    }

    [HttpGet]
    [Route("/api/finances/emprunt/locations/{idemprunt}")]
    public List<LocEmpruntDto> getLocations(int idemprunt)
    {
        return empruntService.getLocations(idemprunt);
    }

    [HttpPost]
    [Route("/api/finances/emprunt/save")]
    public Emprunt saveEmprunt([FromBody] Emprunt emprunt)
    {
        return empruntService.saveEmprunt(emprunt);
    }

    [HttpDelete]
    [Route("/api/finances/emprunt/delete/{idemprunt}")]
    public void deleteEmprunt(int idemprunt)
    {
        empruntService.deleteEmprunt(idemprunt);
    }

    [HttpPost]
    [Route("/api/finances/emprunt/locations/save")]
    public void saveLocEmprunt([FromBody] List<LocEmprunt> listLocEmprunt)
    {
        // The body is a JSON array, so several rental links are saved in one call. Deletion at the
        // route below removes one link at a time by its own id.
        empruntService.saveLocEmprunt(listLocEmprunt);
    }

    [HttpDelete]
    [Route("/api/finances/emprunt/locations/delete/{idlocemprunt}")]
    public void deleteLocEmprunt(int idlocemprunt)
    {
        empruntService.deleteLocEmprunt(idlocemprunt);
    }
}
