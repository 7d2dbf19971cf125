/*
 * Plain property bag per idevalinvest: two double values, mtloyer and mtchargeloc, and an int
 * quantite.
 */
namespace Locations_api.Models.Evaluation {
    public class EvalInvestLoyer {
        public int idevalinvestloyer { get; set; }
        public int idevalinvest { get; set; }
        public double mtloyer { get; set; }
        public double mtchargeloc { get; set; }
        public int quantite { get; set; }

    }

}
