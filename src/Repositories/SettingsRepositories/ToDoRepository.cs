using Locations_api.Models.Settings;
using Locations_api.Shared;

namespace Locations_api.Repositories.SettingsRepositories
{
    [Repository]
    public class ToDoRepository : BaseRepository<ToDo>
    {
        #region Constructor
        private readonly MyDb<ToDo> _myDb;
        public ToDoRepository(MyDb<ToDo> myDb)
        {
            _myDb = myDb;
        }
        #endregion

    }
}
