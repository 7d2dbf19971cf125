/*
 * Data holder for one ReleveCaf row: dtrelevecaf, the decimal mtreleve, the integer nblignes and
 * an optional iddoc.
 */
namespace Locations_api.Models.Finances;

public class ReleveCaf {
    public Int32 idrelevecaf { get; set; }
    public DateTime dtrelevecaf { get; set; }
    public Int32? iddoc { get; set; }
    public decimal mtreleve { get; set; }
    public Int32 nblignes { get; set; }
}
