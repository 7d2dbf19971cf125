using Locations_api.Models.Settings;
using Locations_api.Repositories.SettingsRepositories;
using Locations_api.Shared;

namespace Locations_api.Services;

[Service]
public class ToDoService
{
    private readonly ToDoRepository toDoRepository;
    
    public ToDoService(ToDoRepository toDoRepository)
    {
        this.toDoRepository = toDoRepository;
    }

    /// <summary>
    /// Passes null as the filter argument to get the list.
    /// </summary>
    public List<ToDo> get() {
        return toDoRepository.getList(null);
    }
}
