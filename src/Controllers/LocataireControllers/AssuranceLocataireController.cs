/*
 * Single read endpoint. The idlocataire route segment is bound as an int and passed to
 * AssurancelocataireService, and the service's Assurance list is returned as JSON.
 */
using Locations_api.Models.Locataire;
using Locations_api.Services.LocataireServices;
using Microsoft.AspNetCore.Mvc;

namespace Locations_api.Controllers.LocataireControllers;

[ApiController]
[Route("[controller]")]
public class AssuranceLocataireController : ControllerBase
{
    private readonly AssurancelocataireService assurancelocataireService;

    public AssuranceLocataireController(AssurancelocataireService assurancelocataireService)
    {
        this.assurancelocataireService = assurancelocataireService;
    }

    [HttpGet]
    [Route("/api/locataire/assurance/{idlocataire}")]
    public List<Assurance> getList(int idlocataire)
    {
        return assurancelocataireService.getList(idlocataire);
    }
}
