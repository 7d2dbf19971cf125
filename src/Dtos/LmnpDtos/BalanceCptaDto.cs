/*
 * Holds one trial-balance line: an accounting account with its number, label, debit and credit
 * totals, and balance.
 */
using Locations_api.Models.Finances;

namespace Locations_api.Dtos.LmnpDtos;

public class BalanceCptaDto
{
    public int idcptecpta { get; set; }
    public int nucpte { get; set; }
    public string libellecptecpta { get; set; }
    public double mtdebit { get; set; }
    public double mtcredit { get; set; }
    public double solde { get; set; }
}
