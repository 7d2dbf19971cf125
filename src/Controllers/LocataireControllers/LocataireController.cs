/*
 * Handles tenants: fetch one, list by rental, save, delete, list the DocTypDoc lease documents,
 * and list tenants present at a date. All of it is forwarded to LocataireService.
 */
using Locations_api.Dto.Document;
using Locations_api.Models.Locataire;
using Locations_api.Services.LocataireServices;
using Microsoft.AspNetCore.Mvc;

namespace Locations_api.Controllers.LocataireControllers;

[ApiController]
[Route("[controller]")]
public class LocataireController : ControllerBase
{
    private readonly LocataireService locataireService;

    public LocataireController(LocataireService locataireService)
    {
        this.locataireService = locataireService;
    }

    [HttpGet]
    [Route("/api/locataire/get/{idlocataire}")]
    public Locataire? get(int idlocataire)
    {
        // ASP.NET Core's default formatters write a null result as an empty 204 No Content
        // response, not as a JSON null.
        return locataireService.get(idlocataire);
    }

    [HttpGet]
    [Route("/api/locataire/list/{idlocation}")]
    public List<Locataire> getList(int idlocation)
    {
        return locataireService.getList(idlocation);
    }

    [HttpPost]
    [Route("/api/locataire/save")]
    public int save([FromBody] Locataire locataire)
    {
        return locataireService.save(locataire);
    }

    [HttpDelete]
    [Route("/api/locataire/delete/{idlocataire}")]
    public void delete(int idlocataire)
    {
        locataireService.delete(idlocataire);
    }

    [HttpGet]
    [Route("/api/locataire/docbail/{idlocataire}")]
    public List<DocTypDoc> getListDocBail(int idlocataire)
    {
        return locataireService.getListDocBail(idlocataire);
    }

    [HttpGet]
    [Route("/api/locataire/presents")]
    public List<Locataire> getListLocatairesPresents([FromQuery] DateTime date)
    {
        // The date comes from the query string, which model binding parses with the invariant
        // culture, not the fr-FR culture set at startup. If the date is missing, it takes
        // DateTime's default value.
        return locataireService.getListLocatairesPresents(date);
    }
}
