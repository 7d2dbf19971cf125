/*
 * Holds one line-chart point: a date label, an amount and a rate.
 */
namespace Locations_api.Dtos.ReportingDtos
{
    public class HistoLinearChartDto
    {
        public string date { get; set; }
        public decimal montant { get; set; }
        public double taux { get; set; }
    }
}
