namespace Locations_api.Models.Finances;

/// <summary>
/// Yearly total of the real invoice amounts.
/// </summary>
public class ImpotsDto {
    public int annee { get; set; }
    public decimal montant { get; set; }
}
