/*
 * Plain property bag for a login record; idlocataire is nullable, so a user need not point at a
 * LOCATAIRE row.
 */
using System;

namespace Locations_api.Models.Security {
    public class User {
        public string login { get; set; }
        public string password { get; set; }
        public string role { get; set; }
        public int? idlocataire { get; set; }
        public string nom { get; set; }
        public string prenom { get; set; }
        public DateTime dtderlogin { get; set; }

    }
}
