/*
 * Data holder for one Paiement row with many integer keys, the dates dtpaiement and
 * dtpaiementreel, the decimal mtpaiement and the integer cdfictif.
 */
namespace Locations_api.Models.Finances;

public class Paiement {
    public Int32 idpaiement { get; set; }
    public Int32 idlocation { get; set; }
    public Int32 idlocationgrp { get; set; }
    /// <summary>
    /// idemprunt is the only nullable key; the other id fields are plain integers that read 0 when
    /// unset.
    /// </summary>
    public Int32? idemprunt { get; set; }
    public Int32 idlocataire { get; set; }
    public Int32 idtyppaiement { get; set; }
    public Int32 idmtpaiement { get; set; }
    public DateTime dtpaiement { get; set; }
    public DateTime dtpaiementreel { get; set; }
    public decimal mtpaiement { get; set; }
    public Int32 cdfictif { get; set; }
    public Int32 idpayeur { get; set; }
    public Int32 idpaiementloc { get; set; }
}
