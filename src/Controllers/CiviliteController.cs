/*
 * Exposes one GET endpoint at the controller-name route. It returns the whole civility list
 * exactly as CiviliteService gives it, with no filtering or paging here.
 */
using Locations_api.Models.Finances;
using Locations_api.Models.Settings;
using Locations_api.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Locations_api.Controllers;

[ApiController]
[Route("[controller]")]
public class CiviliteController
{
    public readonly CiviliteService CiviliteService;

    public CiviliteController(CiviliteService CiviliteService)
    {
        this.CiviliteService = CiviliteService;
    }

    [HttpGet]
    public List<Civilite> getList()
    {
        return CiviliteService.getList();
    }
}
