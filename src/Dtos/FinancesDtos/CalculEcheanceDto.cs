/*
 * Holds loan instalment results: first and regular amounts, first due date and duration.
 */
using Locations_api.Models.Location;

namespace Locations_api.Dtos.FinancesDtos;

public class CalculEcheanceDto
{
    public double mtpremecheance {get;set;}
    public double mtecheance {get;set;}
    public DateTime dtpremech {get;set;}
    public int duree {get;set;}
}
