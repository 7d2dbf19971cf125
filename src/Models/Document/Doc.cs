/*
 * Data holder for one Doc row: integer keys such as idtypdoc (TypDoc's key name), idlocation and
 * idlocataire, an optional nomfic, and the two DateTime fields dtajout and dtdoc.
 */
namespace Locations_api.Models.Document;

public class Doc {
    public Int32 iddoc {get; set;}
    public Int32 idtypdoc {get; set;}
    public Int32 idlocation {get; set;}
    public Int32 idlocataire {get; set;}
    public Int32 iddocversion {get; set;}
    public String? nomfic {get; set;}
    public String description {get; set;}
    public DateTime dtajout {get; set;}
    public DateTime dtdoc {get; set;}
}
