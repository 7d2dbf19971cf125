/*
 * Describes one PDF form field for a client: its identity, value and widget box in PDF points.
 */
namespace Locations_api.Dtos.DocDtos;

public class PdfField
{
    public string key { get; set; }
    public string type { get; set; } //select,text
    public string name { get; set; }
    public string value { get; set; }
    public string placeholder { get; set; }
    public float top { get; set; }
    public float left { get; set; }
    public float width { get; set; }
    public float height { get; set; }
}
