/*
 * Data holder whose idbq and idcptecpta integers share names with the keys of Bq and CpteCpta;
 * only libellemnemo may be null.
 */
namespace Locations_api.Models.Banque;

public class CpteBanque {
    public Int32 idcptebq {get; set;}
    public String nucpte {get; set;}
    public Int32 idbq {get; set;}
    public String cdcptepaiement {get; set;}
    public Int32 idcptecpta {get; set;}
    public String? libellemnemo {get; set;}
}
