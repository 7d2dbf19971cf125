/*
 * Chart data for one rental: DepensesRecettes, cash flow, result and VAN series. Each is a direct
 * call into StatsService with the idlocation from the route.
 */
using Locations_api.Dtos.ReportingDtos;
using Locations_api.Services.ReportingServices;
using Microsoft.AspNetCore.Mvc;

namespace Locations_api.Controllers.ReportingControllers;

[ApiController]
[Route("[controller]")]
public class StatsController : ControllerBase
{
    private readonly StatsService statsService;

    public StatsController(StatsService statsService)
    {
        this.statsService = statsService;
    }

    [HttpGet]
    [Route("/api/reporting/depensesrecettes/{idlocation}")]
    public List<DepensesRecettesChartDto> getDepensesRecettes(int idlocation)
    {
        return statsService.getDepensesRecettes(idlocation);
    }

    [HttpGet]
    [Route("/api/reporting/cashflow/{idlocation}")]
    public IEnumerable<CashFlowDto> getCashFlow(int idlocation)
    {
        // The IEnumerable results here are enumerated only when the JSON response is written. Any
        // deferred query returned by the service runs at that point.
        return statsService.getCashFlow(idlocation);
    }

    [HttpGet]
    [Route("/api/reporting/resultat/{idlocation}")]
    public IEnumerable<HistoLinearChartDto> getResultat(int idlocation)
    {
        return statsService.getResultat(idlocation);
    }

    [HttpGet]
    [Route("/api/reporting/van/{idlocation}")]
    public IEnumerable<HistoLinearChartDto> getVAN(int idlocation)
    {
        return statsService.getVAN(idlocation);
    }
}
