/*
 * Single parameterless endpoint that returns the JournalCpta list from JournalCptaService as a
 * JSON array. There is no filter, so the client receives everything the service returns in one
 * response.
 */
using Locations_api.Models.Finances;
using Locations_api.Services.LmnpServices;
using Microsoft.AspNetCore.Mvc;

namespace Locations_api.Controllers.LmnpControllers;

[ApiController]
[Route("[controller]")]
public class JournalCptaController : ControllerBase
{
    private readonly JournalCptaService journalCptaService;

    public JournalCptaController(JournalCptaService journalCptaService)
    {
        this.journalCptaService = journalCptaService;
    }

    [HttpGet]
    [Route("/api/lmnp/journal/list")]
    public List<JournalCpta> getList()
    {
        return journalCptaService.getList();
    }
}
