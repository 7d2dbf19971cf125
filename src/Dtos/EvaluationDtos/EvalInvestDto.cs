/*
 * Bundles an investment evaluation with its lists of rents, loans and rental units.
 */
using Locations_api.Models.Evaluation;
using Locations_api.Repositories;

namespace Locations_api.Dtos.EvaluationDtos;

public class EvalInvestDto : EvalInvest
{
    public List<EvalInvestLoyer> loyers { get; set; }
    public List<EvalInvestEmprunt> emprunts { get; set; }
    public List<EvalInvestLocation> locations { get; set; }
    
}
