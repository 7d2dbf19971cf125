/*
 * Data holder with an idetatcpta key and libelle text; RubriqueEtatCpta refers to it by
 * idetatcpta.
 */
namespace Locations_api.Models.Finances;

public class EtatCpta {
    public Int32 idetatcpta { get; set; }
    public String libelle { get; set; }
}
