/*
 * Provides two single-location reads on top of BaseRepository<Location>: the MTAPPORT amount, and
 * the latest MTPAIEMENT amounts for payment types 23 and 24. Both methods add @idlocation to the
 * inherited myDbT before running their statement.
 */
using Locations_api.Dtos.EvaluationDtos;
using Locations_api.Models.Location;
using Locations_api.Shared;

namespace Locations_api.Repositories.LocationRepositories
{
    [Repository]
    public class LocationRepository : BaseRepository<Location>
    {


        public double getApport(int idLocation)
        {
            String sql = " " +
                            "SELECT MTAPPORT \r\n" +
                            "FROM LOCATION \r\n" +
                            "WHERE IDLOCATION = @idlocation \r\n" +
                        "";

            myDbT.addParameter("@idlocation", idLocation);
            // When the scalar text cannot be parsed as a double, result stays 0, so 0 is returned
            // instead of an exception being raised.
            _ = double.TryParse(myDbT.getScalar(sql), out double result);
            return result;
        }

        public EvalInvestLastLoyersDto getLastLoyer(int idLocation)
        {
            // For each type, only the rows whose DTDEBUT equals that type's latest DTDEBUT for the
            // location are counted. Type 23 sums into mtloyerhc and type 24 into mtcharges. With
            // no GROUP BY, the aggregate returns a single row.
            String sql = "\r\n" +
                            "SELECT  MTPAIEMENT.IDLOCATION, LOCATION.LIBELLEMNEMO, \r\n" +
                                    "SUM(IF(MTPAIEMENT.IDTYPPAIEMENT = 23, MTPAIEMENT.MTPAIEMENT, 0)) mtloyerhc,\r\n" +
                                    "SUM(IF(MTPAIEMENT.IDTYPPAIEMENT = 24, MTPAIEMENT.MTPAIEMENT, 0)) mtcharges\r\n" +
                            "FROM    LOCATION, MTPAIEMENT\r\n" +
                            "WHERE   MTPAIEMENT.IDLOCATION = @idlocation\r\n" +
                            "AND     IDTYPPAIEMENT IN (23, 24)\r\n" +
                            "AND     MTPAIEMENT.DTDEBUT = (\r\n" +
                            "            SELECT MAX(DTDEBUT)\r\n" +
                            "            FROM MTPAIEMENT M\r\n" +
                            "            WHERE M.IDLOCATION = MTPAIEMENT.IDLOCATION\r\n" +
                            "            AND M.IDTYPPAIEMENT = MTPAIEMENT.IDTYPPAIEMENT\r\n" +
                            "        )\r\n" +
                            "AND     MTPAIEMENT.IDLOCATION = LOCATION.IDLOCATION\r\n" +
                        "";

            myDbT.addParameter("@idlocation", idLocation);

            return myDbT.getObject<EvalInvestLastLoyersDto>(sql)!;
        }
    }

}
