/*
 * Service that returns the Task from InseeRepository.getLastIrl without awaiting it, so the caller
 * awaits the IndiceIrl result itself.
 */
using Locations_api.Shared;
using Locations_api.Repositories.ToolsRepositories;
using Locations_api.Models.Tools;

namespace Locations_api.Services.ToolsServices;
[Service]
public class InseeService
{
    private readonly InseeRepository inseeRepository;

    public InseeService(InseeRepository inseeRepository)
    {
        this.inseeRepository = inseeRepository;
    }

    public Task<IndiceIrl> getLastIrl()
    {
        return inseeRepository.getLastIrl();
    }
}
