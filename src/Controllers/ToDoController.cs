using Locations_api.Models.Settings;
using Locations_api.Services;
using Microsoft.AspNetCore.Mvc;

namespace Locations_api.Controllers
{
    [ApiController]
    [Route("[controller]")]
    public class ToDoController : ControllerBase
    {
        private readonly ToDoService toDoService;

        public ToDoController(ToDoService toDoService)
        {
            this.toDoService = toDoService;
        }

        [HttpGet]
        [Route("/api/settings/todo")]
        public List<ToDo> get()
        {
            return toDoService.get();
        }
    }
}
