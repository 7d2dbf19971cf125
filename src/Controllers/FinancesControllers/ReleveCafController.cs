/*
 * Handles ReleveCaf statements: listing them, saving one, and the LocataireReleveCaf entries they
 * concern. All of it is delegated to ReleveCafService.
 */
using Locations_api.Dtos.FinancesDtos;
using Locations_api.Services.FinancesServices;
using Microsoft.AspNetCore.Mvc;

namespace Locations_api.Controllers.FinancesControllers;

[ApiController]
[Route("[controller]")]
public class ReleveCafController : ControllerBase
{
    private readonly ReleveCafService releveCafService;

    public ReleveCafController(ReleveCafService releveCafService)
    {
        this.releveCafService = releveCafService;
    }

    [HttpGet]
    [Route("/api/finances/relevecaf/list")]
    public List<ReleveCafDto> getList()
    {
        return releveCafService.getList();
    }

    [HttpPost]
    [Route("/api/finances/relevecaf/save")]
    public ReleveCafDto save([FromBody] ReleveCafDto releve)
    {
        // Input and output are the same DTO type. The client posts a ReleveCafDto and receives the
        // one the service returns.
        return releveCafService.save(releve);
    }

    [HttpGet]
    [Route("/api/finances/relevecaf/locataires")]
    public List<LocataireReleveCaf> getLocataires()
    {
        return releveCafService.getLocataires();
    }
}
