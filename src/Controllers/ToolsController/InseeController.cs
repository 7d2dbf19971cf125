/*
 * Publishes the latest IRL index at /api/insee/lastirl. It hands InseeService's task straight back
 * without awaiting, so the framework awaits it and any failure surfaces from the service.
 */
using Locations_api.Models.Tools;
using Locations_api.Services.ToolsServices;
using Microsoft.AspNetCore.Mvc;

namespace Locations_api.Controllers.ToolsController;

[ApiController]
[Route("[controller]")]
public class InseeController : ControllerBase
{
    private readonly InseeService inseeService;

    public InseeController(InseeService inseeService)
    {
        this.inseeService = inseeService;
    }

    
    [HttpGet]
    [Route("/api/insee/lastirl")]
    public Task<IndiceIrl> getIrl()
    {
        return inseeService.getLastIrl();
    }
}
