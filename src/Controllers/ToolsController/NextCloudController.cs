/*
 * Links tenants to a Nextcloud address book. It adds a contact from a posted Locataire and deletes
 * the contact of a stored tenant through NextCloudService. LocataireService loads that tenant by
 * id for the deletion.
 */
using Locations_api.Models.Locataire;
using Locations_api.Services.LocataireServices;
using Locations_api.Services.ToolsServices;
using Microsoft.AspNetCore.Mvc;

namespace Locations_api.Controllers.ToolsController;

[ApiController]
[Route("[controller]")]
public class NextCloudController : ControllerBase
{
    private readonly NextCloudService nextCloudService;
    private readonly LocataireService locataireService;

    public NextCloudController(NextCloudService nextCloudService, LocataireService locataireService)
    {
        this.nextCloudService = nextCloudService;
        this.locataireService = locataireService;
    }

    [HttpPost]
    [Route("/api/tools/nextcloud/contact")]
    public Task<Locataire?> addContact([FromBody] Locataire locataire)
    {
        // ASP.NET Core awaits the task before serializing its result. A null Locataire yields 204
        // No Content.
        return nextCloudService.AddContact(locataire);
    }

    /// <summary>
    /// Deletes the address book card of the tenant, by the name stored with the tenant.
    /// </summary>
    [HttpDelete]
    [Route("/api/tools/nextcloud/contact/{idlocataire}")]
    public Task<bool> deleteContact(int idlocataire)
    {
        return nextCloudService.DeleteContact(locataireService.get(idlocataire)!);
    }
}
