/*
 * Single parameterless GET that returns a NouveauBailRequest built by NouveauBailService. Nothing
 * from the client reaches the service.
 */
using Locations_api.Dtos.LocataireDtos;
using Locations_api.Services.LocataireServices;
using Microsoft.AspNetCore.Mvc;

namespace Locations_api.Controllers.LocataireControllers;

[ApiController]
[Route("[controller]")]
public class NouveauBailController : ControllerBase
{
    private readonly NouveauBailService nouveauBailService;

    public NouveauBailController(NouveauBailService nouveauBailService)
    {
        this.nouveauBailService = nouveauBailService;
    }

    [HttpGet]
    [Route("/api/locataire/nouveaubail")]
    public NouveauBailRequest getNouveauBail()
    {
        return nouveauBailService.getNouveauBail();
    }
}
