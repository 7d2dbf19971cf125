/*
 * Plain property bag joining an idevalinvest to an idlocation, with libellemnemo and cdvente kept
 * as strings.
 */
namespace Locations_api.Models.Evaluation {
    public class EvalInvestLocation {
        public int idevalinvestlocation { get; set; }
        public int idevalinvest { get; set; }
        public int idlocation { get; set; }
        public string libellemnemo { get; set; }
        public string cdvente { get; set; }

    }

}
