/*
 * Data holder for one MtPaiement row that ties idtyppaiement, idlocation, idlocataire and idcptebq
 * to a decimal mtpaiement, with pcite and fournisseur text and an integer jourech.
 */
namespace Locations_api.Models.Finances;

public class MtPaiement {
    public Int32 idmtpaiement { get; set; }
    public Int32 idtyppaiement { get; set; }
    public Int32 idlocation { get; set; }
    public DateTime dtdebut { get; set; }
    /// <summary>
    /// Only dtfin is nullable; dtdebut always holds a value.
    /// </summary>
    public DateTime? dtfin { get; set; }
    public String pcite { get; set; }
    public Int32 jourech { get; set; }
    public decimal mtpaiement { get; set; }
    public Int32 idlocataire { get; set; }
    public String fournisseur { get; set; }
    public Int32 idcptebq { get; set; }
}
