/*
 * Data holder with an idjournalcpta key and libelle; EcritureCpta and RglCpta use the same key
 * name.
 */
namespace Locations_api.Models.Finances;

public class JournalCpta {
    public Int32 idjournalcpta { get; set; }
    public String libelle { get; set; }
    
}
