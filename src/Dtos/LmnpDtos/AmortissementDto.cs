/*
 * Adds the labels of the component and location to a depreciation row.
 */
using Locations_api.Models.Finances;

namespace Locations_api.Dtos.LmnpDtos;

public class AmortissementDto : Amort
{
    public string? libellecomposant {get;set;}
    public string? libellelocation { get; set; }
}
