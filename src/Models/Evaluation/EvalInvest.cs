/*
 * Carries one evaluation record as public get/set properties with no logic: an id, a label and a
 * creation date, numeric values typed double, an int surface and dureeemprunt, and
 * financementintegral held as a string rather than a bool.
 */
using System;

namespace Locations_api.Models.Evaluation {
    public class EvalInvest {
        public string libelle { get; set; }
        public DateTime dtcreation { get; set; }
        public int idevalinvest { get; set; }
        public double mtacquisition { get; set; }
        public double frsagence { get; set; }
        public double frsnotaire { get; set; }
        public double mttravaux { get; set; }
        public int surface { get; set; }
        public double mtemprunt { get; set; }
        public double txemprunt { get; set; }
        public int dureeemprunt { get; set; }
        public double assemprunt { get; set; }
        public string financementintegral { get; set; }
        public double mttf { get; set; }
        public double mtchargescopro { get; set; }
        public double mtasscopro { get; set; }
    }

}
