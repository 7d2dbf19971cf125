/*
 * Declares a repository contract that loads one TypDoc by its integer id.
 */
using Locations_api.Models.Document;

namespace Locations_api.Repositories.DocRepositories
{
    public interface ITypDocRepository
    {
        TypDoc? getObject(int id);
    }
}
