/*
 * Plain id and libelle pair, nothing more.
 */
namespace Locations_api.Models.Locataire {
    public class UsageLocaux {
        public int idusagelocaux { get; set; }
        public string libelle { get; set; }

    }

}
