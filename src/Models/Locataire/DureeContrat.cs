/*
 * Plain id and libelle pair with no behaviour.
 */
namespace Locations_api.Models.Locataire {

    public class DureeContrat {
        public int iddureecontrat { get; set; }
        public string libelle { get; set; }

    }

}
