/*
 * Adds nothing to BaseRepository<Doc> beyond the [Repository] attribute.
 */
using Locations_api.Models.Document;
using Locations_api.Shared;
using System.Data.Common;

namespace Locations_api.Repositories.DocRepositories {
    [Repository]
    public class DocRepository : BaseRepository<Doc> {

    }

}
