/*
 * Describes one schedule row: the due and actual payment dates, the payment type, the location,
 * the tenant, an optional loan and the payer. It carries the amount paid, the amount due, the
 * remaining balance and a running total.
 */
namespace Locations_api.Dtos.FinancesDtos;

public class EcheancierDTO
{
    public DateTime date { get; set; }
    public DateTime datepaiementreel { get; set; }
    public int idtyppaiement { get; set; }
    public string libelletyppaiement { get; set; }
    public int idlocation { get; set; }
    public string libellemnemo { get; set; }
    public int idlocataire { get; set; }
    public int? idemprunt { get; set; }
    public string nomlocataire { get; set; }
    public decimal mtpaiement { get; set; }
    public decimal mtecheance { get; set; }
    public decimal resteapayer {get;set;}
    public int idmtpaiement { get; set; }
    public string fournisseur { get; set; }
    public int idpayeur { get; set; }
    public decimal mtcumul {get;set;}
}
