/*
 * Reads the EcritureCpta entries of one year and saves a batch of them, both through
 * EcritureCptaService.
 */
using Locations_api.Models.Finances;
using Locations_api.Services.LmnpServices;
using Microsoft.AspNetCore.Mvc;

namespace Locations_api.Controllers.LmnpControllers;

[ApiController]
[Route("[controller]")]
public class EcritureCptaController : ControllerBase
{
    private readonly EcritureCptaService ecritureCptaService;

    public EcritureCptaController(EcritureCptaService ecritureCptaService)
    {
        this.ecritureCptaService = ecritureCptaService;
    }

    [HttpGet]
    [Route("/api/lmnp/ecriture/list/{annee}")]
    public List<EcritureCpta> getListEcritureCpta(int annee)
    {
        return ecritureCptaService.getListEcritureCpta(annee);
    }

    [HttpPost]
    [Route("/api/lmnp/ecriture/save")]
    public List<EcritureCpta> saveEcritureCpta([FromBody] List<EcritureCpta> listEcritureCpta)
    {
        // The whole posted array goes to the service in one call. The client gets back the list
        // the service returns, not the one it posted.
        return ecritureCptaService.saveEcritureCpta(listEcritureCpta);
    }
}
