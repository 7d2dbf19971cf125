/*
 * Holds one location's latest rent without charges and its charges, labelled by libellemnemo.
 */
using Locations_api.Models.Evaluation;
using Locations_api.Repositories;

namespace Locations_api.Dtos.EvaluationDtos;

public class EvalInvestLastLoyersDto
{
    public int idlocation { get; set; }
    public string libellemnemo { get; set; }
    public decimal mtloyerhc { get; set; }
    public decimal mtcharges { get; set; }
}
