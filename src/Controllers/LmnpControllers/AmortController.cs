/*
 * Handles depreciation for a rental: its entries, the schedule table of one entry, the list of
 * Composant, and saving an Amort. Each is forwarded to AmortService.
 */
using Locations_api.Dtos.LmnpDtos;
using Locations_api.Models.Finances;
using Locations_api.Services.LmnpServices;
using Microsoft.AspNetCore.Mvc;

namespace Locations_api.Controllers.LmnpControllers;

[ApiController]
[Route("[controller]")]
public class AmortController : ControllerBase
{
    private readonly AmortService amortService;

    public AmortController(AmortService amortService)
    {
        this.amortService = amortService;
    }

    [HttpGet]
    [Route("/api/lmnp/amort/list/{idlocation}")]
    public List<AmortissementDto> getListByIdLocation(int idlocation)
    {
        return amortService.getListByIdLocation(idlocation);
    }

    [HttpGet]
    [Route("/api/lmnp/amort/tableau/{idlocation}/{idamort}")]
    public List<TableauAmortissementDto> getTableauAmortissement(int idlocation, int idamort)
    {
        // Both ids come from the route. The rental id is passed along with the depreciation id, so
        // the table is requested for that exact pair.
        return amortService.getTableauAmortissement(idlocation, idamort);
    }

    [HttpGet]
    [Route("/api/lmnp/amort/composants")]
    public List<Composant> getListComposant()
    {
        return amortService.getListComposant();
    }

    [HttpPost]
    [Route("/api/lmnp/amort/save")]
    public Amort saveAmortissement([FromBody] Amort amort)
    {
        return amortService.saveAmortissement(amort);
    }
}
