/*
 * Plain property bag with a libelle, a dtachat date, a decimal pxachat and an iddocnotice.
 */
using System;

namespace Locations_api.Models.Location {
    public class Mobilier {
        public int idmobilier { get; set; }
        public string libelle { get; set; }
        public DateTime dtachat { get; set; }
        public decimal pxachat { get; set; }
        public int iddocnotice { get; set; }
    }
}
