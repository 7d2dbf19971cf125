/*
 * Holds a MobilierRepository received through its constructor but defines no methods that use it.
 */
using Locations_api.Repositories.LocationRepositories;
using Locations_api.Shared;

namespace Locations_api.Services.LocationServices;
[Service]
public class MobilierService
{

    private readonly MobilierRepository mobilierRepository;

    public MobilierService(MobilierRepository mobilierRepository)
    {
        this.mobilierRepository = mobilierRepository;
    }
}
