/*
 * Adds the bank label and bank account label to a loan.
 */
using Locations_api.Models.Finances;

namespace Locations_api.Dtos.FinancesDtos;

public class EmpruntDto : Emprunt
{
    public string libellebanque { get; set; }
    public string libellecptebq { get; set; }
}
