/*
 * Plain data holder pairing an integer idbq key with optional libelle text.
 */
namespace Locations_api.Models.Banque;

public class Bq {
    public Int32 idbq { get; set; }
    public String? libelle {get; set;}
}
