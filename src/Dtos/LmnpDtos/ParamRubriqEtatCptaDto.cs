/*
 * Adds the account number, account label and secondary section label to a section parameter.
 */
using Locations_api.Models.Finances;

namespace Locations_api.Dtos.LmnpDtos;

public class ParamRubriqEtatCptaDto : ParamRubriqEtatCpta
{
    public int nucpte { get; set; }
    public string libellecptecpta { get; set; }
    public string libellerubriq2 { get; set; }
}
