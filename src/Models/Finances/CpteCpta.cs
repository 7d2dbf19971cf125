/*
 * Data holder with an idcptecpta key, libelle text and an integer nucpte.
 */
namespace Locations_api.Models.Finances;

public class CpteCpta {
    public Int32 idcptecpta { get; set; }
    public Int32 nucpte { get; set; }
    public String libelle { get; set; }
}
