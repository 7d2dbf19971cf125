/*
 * Single read endpoint that returns the PaiementDto sequence for one rental from PaiementService.
 * The IEnumerable is enumerated when the JSON response is written.
 */
using Locations_api.Dtos.FinancesDtos;
using Locations_api.Services.FinancesServices;
using Microsoft.AspNetCore.Mvc;

namespace Locations_api.Controllers.FinancesControllers;

[ApiController]
[Route("[controller]")]
public class PaiementController : ControllerBase
{
    private readonly PaiementService paiementService;

    public PaiementController(PaiementService paiementService)
    {
        this.paiementService = paiementService;
    }

    [HttpGet]
    [Route("/api/finances/paiement/list/{idlocation}")]
    public IEnumerable<PaiementDto> GetListPaiementByIdLocation(int idlocation)
    {
        return paiementService.GetListPaiementByIdLocation(idlocation);
    }
}
