/*
 * Data holder tying an idlocation and an idtyppaiement/idtyppaiementdetail pair to an
 * idjournalcpta and an idcptecpta, with sens and cdengagement kept as strings.
 */
namespace Locations_api.Models.Finances;

public class RglCpta {
    public Int32 idrglcpta { get; set; }
    public Int32 idlocation { get; set; }
    public Int32 idtyppaiement { get; set; }
    public Int32 idtyppaiementdetail { get; set; }
    public Int32 idjournalcpta { get; set; }
    public String sens { get; set; }
    public Int32 idcptecpta { get; set; }
    public String cdengagement { get; set; }
}
