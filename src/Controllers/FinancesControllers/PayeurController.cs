/*
 * Read-only endpoint listing the Payeur records returned by PayeurService. It takes no parameters,
 * so there is no filter or paging at this layer.
 */
using Locations_api.Models.Finances;
using Locations_api.Services.FinancesServices;
using Microsoft.AspNetCore.Mvc;

namespace Locations_api.Controllers.FinancesControllers;

[ApiController]
[Route("[controller]")]
public class PayeurController : ControllerBase
{
    private readonly PayeurService payeurService;

    public PayeurController(PayeurService payeurService)
    {
        this.payeurService = payeurService;
    }

    [HttpGet]
    [Route("/api/finances/payeur/list")]
    public List<Payeur> getList()
    {
        return payeurService.getList();
    }
}
