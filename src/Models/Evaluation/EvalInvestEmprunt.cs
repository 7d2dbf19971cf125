/*
 * Plain property bag tying idevalinvest to idemprunt, with libellebanque, a decimal mtemprunt
 * (double in EvalInvest) and an int modulation.
 */
using System;

namespace Locations_api.Models.Evaluation {
    public class EvalInvestEmprunt {
        public int idevalinvestemprunt { get; set; }
        public int idevalinvest { get; set; }
        public string libellebanque { get; set; }
        public decimal mtemprunt { get; set; }
        public int idemprunt { get; set; }
        public Int32 modulation { get; set; }
    }
}
