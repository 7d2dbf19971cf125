/*
 * Holds no state and only declares an empty constructor.
 */
namespace Locations_api.Services.LmnpServices
{
    public class ParamCptaService : IParamCptaService, IInjectedServiceBase
    {
        public ParamCptaService()
        {
        }
    }
}
