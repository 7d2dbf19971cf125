/*
 * Serves the due-date schedule: the full list, the detail of one due, and the validation of a due.
 * Each is passed to EcheancierService.
 */
using Locations_api.Dtos.FinancesDtos;
using Locations_api.Services.FinancesServices;
using Microsoft.AspNetCore.Mvc;

namespace Locations_api.Controllers.FinancesControllers;

[ApiController]
[Route("[controller]")]
public class EcheancierController : ControllerBase
{
    private readonly EcheancierService echeancierService;

    public EcheancierController(EcheancierService echeancierService)
    {
        this.echeancierService = echeancierService;
    }

    [HttpGet]
    [Route("/api/finances/echeancier")]
    public List<EcheancierDTO> getEcheancier()
    {
        return echeancierService.getEcheancier();
    }

    /// <summary>
    /// The detail of one due: date, idlocation and the group type in idtyppaiement.
    /// </summary>
    [HttpGet]
    [Route("/api/finances/echeancier/detail")]
    public List<EcheancierDTO> getDetailEcheancier([FromQuery] EcheancierDTO echeancier)
    {
        // FromQuery fills the EcheancierDTO from query string keys named after its properties. The
        // same DTO type that appears in the list results therefore also identifies the due to
        // detail.
        return echeancierService.getDetailEcheancier(echeancier);
    }

    [HttpPost]
    [Route("/api/finances/echeancier/valid")]
    public void validEcheance([FromBody] EcheancierDTO echeance)
    {
        echeancierService.validEcheance(echeance);
    }
}
