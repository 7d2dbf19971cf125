/*
 * Plain id, libelle and done triple; done is a string, not a bool.
 */
namespace Locations_api.Models.Settings {

    public class ToDo {
        public int idtodo { get; set; }
        public string libelle { get; set; }
        public string done { get; set; }

    }

}
