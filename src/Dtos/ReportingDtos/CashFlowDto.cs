/*
 * Holds one cash-flow chart point: a date label and an amount.
 */
namespace Locations_api.Dtos.ReportingDtos;

public class CashFlowDto
{
    public string date { get; set; }
    public decimal montant { get; set; }

}
