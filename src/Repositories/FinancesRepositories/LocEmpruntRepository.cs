/*
 * Lists the location links of one loan, each with the location's short label.
 */
using Locations_api.Models.Finances;
using Locations_api.Shared;
using MySqlConnector;

namespace Locations_api.Repositories.FinancesRepositories
{
    [Repository]
    public class LocEmpruntRepository : BaseRepository<LocEmprunt>
    {
        public List<LocEmpruntDto> getLocations(int idEmprunt)
        {
            // The inner join drops links whose location row is missing.
            string sql = @" 
                        SELECT LOCEMPRUNT.*, LOCATION.LIBELLEMNEMO 
                        FROM LOCATION, LOCEMPRUNT 
                        WHERE LOCEMPRUNT.IDLOCATION = LOCATION.IDLOCATION
                        AND LOCEMPRUNT.IDEMPRUNT = @idemprunt
                    ";

            myDbT.addParameter("@idemprunt", idEmprunt);

            return myDbT.getList<LocEmpruntDto>(sql);
        }
    }
}
