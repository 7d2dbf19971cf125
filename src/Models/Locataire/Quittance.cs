/*
 * Plain property bag tying idlocataire to an int periode, a string cdenvoi and an iddoc.
 */
namespace Locations_api.Models.Locataire {
    public class Quittance {
        public int idquittance { get; set; }
        public int idlocataire { get; set; }
        public int periode { get; set; }
        public string cdenvoi { get; set; }
        public int iddoc { get; set; }
    }
}
