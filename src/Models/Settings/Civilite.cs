/*
 * Holds an int civilite code with its short and long labels.
 */
namespace Locations_api.Models.Settings {
    public class Civilite {
        public int civilite { get; set; }
        public string libellecourt { get; set; }
        public string libellelong { get; set; }

    }

}
