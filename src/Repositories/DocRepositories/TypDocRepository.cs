/*
 * Adds no members to BaseRepository<TypDoc> and carries no [Repository] attribute.
 */
using Locations_api.Models.Document;
using Locations_api.Shared;
using System.Data.Common;

namespace Locations_api.Repositories.DocRepositories {
    public class TypDocRepository : BaseRepository<TypDoc>, ITypDocRepository {

    }

}
