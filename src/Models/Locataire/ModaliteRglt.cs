/*
 * Plain id and libelle pair, with no behaviour.
 */
namespace Locations_api.Models.Locataire {
    public class ModaliteRglt {
        public int idmodaliterglt { get; set; }
        public string libelle { get; set; }

    }

}
