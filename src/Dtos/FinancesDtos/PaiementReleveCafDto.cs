/*
 * Holds one statement line: the payment id, the tenant and the amount.
 */
namespace Locations_api.Dtos.FinancesDtos;

public class PaiementReleveCafDto
{
    public int idpaiement {get;set;}
    public int idlocataire {get;set;}
    public decimal mtpaiement {get;set;}
}
