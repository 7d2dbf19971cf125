/*
 * Data holder keyed by idcomposant; its dureeamort has the same name as Amort.dureeamort.
 */
namespace Locations_api.Models.Finances;

public class Composant {
    public Int32 idcomposant { get; set; }
    public String libelle { get; set; }
    public Int32 dureeamort { get; set; }
}
