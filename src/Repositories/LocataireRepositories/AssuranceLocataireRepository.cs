/*
 * Returns every ASSURANCE row whose IDLOCATAIRE matches the given tenant id. It runs the query
 * through the MyDb<Assurance> passed to the constructor, not through a BaseRepository base class.
 */
using Locations_api.Models.Locataire;
using Locations_api.Shared;

namespace Locations_api.Repositories.LocataireRepositories
{
    [Repository]
    public class AssuranceLocataireRepository
    {
        private readonly MyDb<Assurance> _myDb;
        public AssuranceLocataireRepository(MyDb<Assurance> myDb)
        {
            _myDb = myDb;
        }
        public List<Assurance> getList(int idlocataire)
        {
            String sql = " " +
                            "SELECT * " +
                            "FROM ASSURANCE " +
                            "WHERE IDLOCATAIRE = @idlocataire " +
                        "";
            // The parameter is added before getList runs, because the statement refers to
            // @idlocataire.
            _myDb.addParameter("@idlocataire", idlocataire);
            return _myDb.getList<Assurance>(sql);
        }
    }

}
