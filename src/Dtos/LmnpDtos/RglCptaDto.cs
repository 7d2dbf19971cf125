/*
 * Adds the account label and payment type label to a settlement rule.
 */
using Locations_api.Models.Finances;

namespace Locations_api.Dtos.LmnpDtos;

public class RglCptaDto : RglCpta
{
    public string libellecptecpta {get;set;}
    public string libelletyppaiement {get;set;}

}
