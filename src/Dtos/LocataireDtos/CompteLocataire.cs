/*
 * Holds one line of a tenant account: month, amount called, amount settled, tenant, dates,
 * receipt, payer, linked payment and document.
 */
namespace Locations_api.Dtos.LocataireDtos;

public class CompteLocataire
{
    public string mois { get; set; }
    public decimal mtappel { get; set; }
    public decimal mtregle { get; set; }
    public int idlocataire { get; set; }
    public string nomprenom { get; set; }
    public DateTime dt { get; set; }
    public DateTime dtech { get; set; }
    public int idquittance { get; set; }
    public string payeur { get; set; }
    public int idpaiementloc { get; set; }
    public int iddoc { get; set; }
}
