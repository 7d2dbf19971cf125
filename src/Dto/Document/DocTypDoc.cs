/*
 * Extends Doc with the libelletypdoc text, so one object carries both.
 */
using Locations_api.Models.Document;

namespace Locations_api.Dto.Document;

public class DocTypDoc: Doc {
    public string? libelletypdoc { get; set; }
}
