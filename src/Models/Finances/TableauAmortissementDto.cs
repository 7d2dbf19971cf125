/*
 * Transfer shape with the decimals vncdepart, vncfin and dotation; dtdebut is a DateTime but dtfin
 * is a string.
 */
namespace Locations_api.Models.Finances;

public class TableauAmortissementDto {
    public DateTime dtdebut { get; set; }
    public string dtfin { get; set; }
    public decimal vncdepart { get; set; }
    public decimal vncfin { get; set; }
    public decimal dotation { get; set; }
}
