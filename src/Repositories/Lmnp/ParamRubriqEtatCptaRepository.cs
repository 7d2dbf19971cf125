/*
 * Removes the parameter rows that reference a heading. One method matches the heading in
 * IDRUBRIQUE and the other in IDRUBRIQUE2, so clearing every reference takes both calls.
 */
using Locations_api.Models.Finances;
using Locations_api.Shared;

namespace Locations_api.Repositories.Lmnp
{
    [Repository]
    public class ParamRubriqEtatCptaRepository : BaseRepository<ParamRubriqEtatCpta>
    {
        public void deleteFromIdRubrique(int idRubrique)
        {
            string sql = " DELETE FROM PARAMRUBRIQETATCPTA WHERE IDRUBRIQUE = @idRubrique ";

            myDbT.addParameter("@idRubrique", idRubrique);

            myDbT.runSQL(sql);
        }

        public void deleteFromIdRubrique2(int idRubrique)
        {
            string sql = " DELETE FROM PARAMRUBRIQETATCPTA WHERE IDRUBRIQUE2 = @idRubrique ";

            myDbT.addParameter("@idRubrique", idRubrique);

            myDbT.runSQL(sql);
        }
    }
}
