/*
 * Service that passes calls through to LocationRepository: a list read with a null argument, a
 * single read by idlocation, getLastLoyer and save.
 */
using Locations_api.Dtos.EvaluationDtos;
using Locations_api.Models.Location;
using Locations_api.Repositories.LocationRepositories;
using Locations_api.Shared;

namespace Locations_api.Services.LocationServices;


[Service]
public class LocationService
{
    private readonly LocationRepository locationRepository;

    public LocationService(LocationRepository locationRepository)
    {
        this.locationRepository = locationRepository;
    }

    public List<Location> get()
    {
        return locationRepository.getList(null);
    }
    
    /// <summary>
    /// get is overloaded: with no argument it returns the list, and with an idlocation it returns
    /// one Location from getObject.
    /// </summary>
    public Location get(int idlocation)
    {
        return locationRepository.getObject(idlocation);
    }
    
    public EvalInvestLastLoyersDto getLastLoyer(int idLocation)
    {
        return locationRepository.getLastLoyer(idLocation);
    }

    /// <summary>
    /// Returns the repository's result as given; the nullable return type allows null.
    /// </summary>
    public Location? save(Location location)
    {
        return locationRepository.save(location);
    }
}
