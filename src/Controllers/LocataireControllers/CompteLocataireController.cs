/*
 * Returns the CompteLocataire entries of one rental from CompteLocataireService.
 */
using Locations_api.Dtos.LocataireDtos;
using Locations_api.Services.LocataireServices;
using Microsoft.AspNetCore.Mvc;

namespace Locations_api.Controllers.LocataireControllers;

[ApiController]
[Route("[controller]")]
public class CompteLocataireController : ControllerBase
{
    private readonly CompteLocataireService compteLocataireService;

    public CompteLocataireController(CompteLocataireService compteLocataireService)
    {
        this.compteLocataireService = compteLocataireService;
    }

    [HttpGet]
    [Route("/api/locataire/compte/{idlocation}")]
    public List<CompteLocataire> get(int idlocation, [FromQuery] int idlocataire = 0)
    {
        // idlocataire is optional in the query string. When it is absent, the service receives 0.
        return compteLocataireService.get(idlocation, idlocataire);
    }
}
