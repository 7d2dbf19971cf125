/*
 * Data holder for one Emprunt row, linked to CpteBanque through idcptebq, with the decimals
 * mtemprunt, mtfrsdossier, mtgarantie, txemprunt and txass and the integer duree.
 */
namespace Locations_api.Models.Finances;

public class Emprunt {

    public Int32 idemprunt { get; set; }

    public Int32 idcptebq { get; set; }

    public decimal mtemprunt { get; set; }

    public Int32 duree { get; set; }

    public decimal txemprunt { get; set; }

    public decimal mtfrsdossier { get; set; }

    public String? typgarantie { get; set; }
    
    public decimal mtgarantie { get; set; }

    public DateTime dtpremech { get; set; }

    /// <summary>
    /// dtfin is the only nullable date here; dtpremech always holds a value.
    /// </summary>
    public DateTime? dtfin { get; set; }
    public decimal txass { get; set; }
}
