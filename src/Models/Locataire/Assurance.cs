/*
 * Plain property bag tying an idlocataire to an iddoc over a dtdebut to dtfin span; neither date
 * is nullable.
 */
using System;

namespace Locations_api.Models.Locataire {
    public class Assurance {
        public int idassurance { get; set; }
        public int idlocataire { get; set; }
        public System.DateTime dtdebut { get; set; }
        public System.DateTime dtfin { get; set; }
        public int iddoc { get; set; }

    }

}
