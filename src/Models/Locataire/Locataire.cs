/*
 * Plain property bag for one LOCATAIRE row tied to idlocation. Only dtnaiss and dtfin are
 * nullable, so a record with no end has dtfin null while dtdebut always holds a value; mtcaution
 * and mtdispo are decimal.
 */
using System;

namespace Locations_api.Models.Locataire {
    public class Locataire {
        public int idlocataire { get; set; }
        public int idlocation { get; set; }
        public string civilite { get; set; }
        public string nom { get; set; }
        public string prenom { get; set; }
        public string email { get; set; }
        public string nutel { get; set; }
        public DateTime? dtnaiss { get; set; }
        public string lieunaiss { get; set; }
        public DateTime dtdebut { get; set; }
        public DateTime? dtfin { get; set; }
        public string payeur { get; set; }
        public decimal mtcaution { get; set; }
        public decimal mtdispo { get; set; }
        public string vcardname { get; set; }
    }
}
