/*
 * Holds one expenses/receipts chart slice: amount, type label, colour and multiplier.
 */
namespace Locations_api.Dtos.ReportingDtos;

public class DepensesRecettesChartDto
{
    public decimal mtpaiement { get; set; }
    public string typpaiement { get; set; }
    public string color { get; set; }
    
    public long coefmulti { get; set; }
}
