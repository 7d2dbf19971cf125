/*
 * Handles Location records: listing, fetching one, the getLastLoyer figures, and saving, all
 * through LocationService.
 */
using Locations_api.Dtos.EvaluationDtos;
using Locations_api.Models.Location;
using Locations_api.Services.LocationServices;
using Microsoft.AspNetCore.Mvc;

namespace Locations_api.Controllers.LocationControllers;

[ApiController]
[Route("[controller]")]
public class LocationController : ControllerBase
{
    private readonly LocationService locationService;

    public LocationController(LocationService locationService)
    {
        this.locationService = locationService;
    }

    [HttpGet]
    [Route("/api/location/list")]
    public List<Location> getList()
    {
        // The list action calls the service's parameterless get overload; the action below calls
        // get with an id.
        return locationService.get();
    }

    [HttpGet]
    [Route("/api/location/get/{idlocation}")]
    public Location get(int idlocation)
    {
        return locationService.get(idlocation);
    }

    [HttpGet]
    [Route("/api/location/lastloyer/{idlocation}")]
    public EvalInvestLastLoyersDto getLastLoyer(int idlocation)
    {
        return locationService.getLastLoyer(idlocation);
    }

    [HttpPost]
    [Route("/api/location/save")]
    public Location? save([FromBody] Location location)
    {
        // Save may return null, which the default formatters turn into a 204 No Content response.
        return locationService.save(location);
    }
}
