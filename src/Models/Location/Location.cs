/*
 * Plain property bag for one location: address strings, decimal values (pxachat, frsagence,
 * frsnotaire, mtapport, pxvteestime) and string codes. dtnotaire and dtfinexploitation are not
 * nullable, so an unset one reads as DateTime.MinValue; the key is named idLocation, camel-cased
 * unlike the other ids.
 */
using System;

namespace Locations_api.Models.Location {
    public class Location {
        public int idLocation { get; set; }
        public string adresse1 { get; set; }
        public string adresse2 { get; set; }
        public string codepostal { get; set; }
        public string commune { get; set; }
        public decimal pxachat { get; set; }
        public decimal frsagence { get; set; }
        public decimal frsnotaire { get; set; }
        public DateTime dtnotaire { get; set; }
        public decimal mtapport { get; set; }
        public string libellemnemo { get; set; }
        public decimal pxvteestime { get; set; }
        public string cdmeuble { get; set; }
        public string cdgroupe { get; set; }
        public DateTime dtfinexploitation { get; set; }
    }
}
