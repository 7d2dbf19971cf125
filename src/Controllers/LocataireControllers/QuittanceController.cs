/*
 * For one tenant, returns the Quittance list that QuittanceService computes in
 * getQuittancesACreer.
 */
using Locations_api.Models.Locataire;
using Locations_api.Services.LocataireServices;
using Microsoft.AspNetCore.Mvc;

namespace Locations_api.Controllers.LocataireControllers;

[ApiController]
[Route("[controller]")]
public class QuittanceController : ControllerBase
{
    private readonly QuittanceService quittanceService;

    public QuittanceController(QuittanceService quittanceService)
    {
        this.quittanceService = quittanceService;
    }

    [HttpGet]
    [Route("/api/locataire/quittances/{idlocataire}")]
    public List<Quittance> getQuittancesACreer(int idlocataire)
    {
        return quittanceService.getQuittancesACreer(idlocataire);
    }
}
