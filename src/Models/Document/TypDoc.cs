/*
 * Data holder for idtypdoc with its libelle and repertoire strings; Doc refers to it through
 * idtypdoc.
 */
namespace Locations_api.Models.Document;

public class TypDoc {
    public Int32 idtypdoc {get; set;}
    public String libelle {get; set;}
    public String repertoire {get; set;}
}
