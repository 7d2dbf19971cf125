/*
 * Declares two interfaces, IInjectedServiceBase and IParamCptaService, neither of which has any
 * members.
 */
namespace Locations_api.Services.LmnpServices
{
    public interface IInjectedServiceBase
    {
    }

    public interface IParamCptaService
    {
    }
}
