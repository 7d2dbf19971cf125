/*
 * Adds the statement label, a computed amount and the optional parameter lines to a statement
 * section.
 */
using Locations_api.Models.Finances;
using System.Reflection.Metadata;

namespace Locations_api.Dtos.LmnpDtos;

public class RubriqueEtatCptaDto : RubriqueEtatCpta
{
    public string libelleetatcpta { get; set; }
    public double montant { get; set; }
    public List<ParamRubriqEtatCptaDto>? paramRubriqueEtatCpta { get; set; }
}
