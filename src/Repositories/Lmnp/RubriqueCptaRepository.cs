/*
 * Reads the headings of accounting statements together with their parameter rows, and shifts
 * heading positions. Both list methods load the headings first, then run getParam once per heading
 * to attach its accounts and referenced headings.
 */
using Locations_api.Dtos.LmnpDtos;
using Locations_api.Models.Finances;
using Locations_api.Shared;

namespace Locations_api.Repositories.Lmnp
{
    [Repository]
    public class RubriqueCptaRepository : BaseRepository<RubriqueEtatCpta>
    {
        public List<RubriqueEtatCptaDto> getListSortedByEtatCpta()
        {
            string sql = @" 
                        SELECT RUBRIQUEETATCPTA.*, ETATCPTA.LIBELLE libelleetatcpta
                        FROM ETATCPTA, RUBRIQUEETATCPTA 
                        WHERE ETATCPTA.IDETATCPTA = RUBRIQUEETATCPTA.IDETATCPTA
                        ORDER BY RUBRIQUEETATCPTA.IDETATCPTA, NUORDRE 
                    ";

            var rubriqs = myDbT.getList<RubriqueEtatCptaDto>(sql);

            // Each heading costs one extra query for its parameters.
            rubriqs.ForEach(rubriq => rubriq.paramRubriqueEtatCpta = getParam(rubriq.idrubrique));

            return rubriqs;
        }

        public List<RubriqueEtatCptaDto> getList(int idEtatCpta)
        {
            // Unlike getListSortedByEtatCpta, this leaves out the statement label.
            string sql = @" SELECT * FROM RUBRIQUEETATCPTA WHERE IDETATCPTA = @idetatcpta ORDER BY IDETATCPTA, NUORDRE ";

            myDbT.addParameter("@idetatcpta", idEtatCpta);

            var rubriqs = myDbT.getList<RubriqueEtatCptaDto>(sql);

            rubriqs.ForEach(rubriq => rubriq.paramRubriqueEtatCpta = getParam(rubriq.idrubrique));

            return rubriqs;
        }

        private List<ParamRubriqEtatCptaDto> getParam(int idRubrique)
        {
            // Outer joins keep parameter rows that have no account or no second heading; their
            // labels come back null. Rows are ordered by the referenced heading's position.
            string sql = @" 
                        SELECT IDPARAMRUBRIQETATCPTA, PARAMRUBRIQETATCPTA.IDRUBRIQUE, PARAMRUBRIQETATCPTA.IDCPTECPTA, IDRUBRIQUE2, DEBIT, CREDIT, COEFMULTI,
                        CPTECPTA.LIBELLE libellecptecpta, CPTECPTA.NUCPTE, RUBRIQUEETATCPTA.LIBELLE libellerubriq2
                        FROM PARAMRUBRIQETATCPTA LEFT OUTER JOIN CPTECPTA
                        ON PARAMRUBRIQETATCPTA.IDCPTECPTA = CPTECPTA.IDCPTECPTA
                        LEFT OUTER JOIN RUBRIQUEETATCPTA
                        ON PARAMRUBRIQETATCPTA.IDRUBRIQUE2 = RUBRIQUEETATCPTA.IDRUBRIQUE
                        WHERE PARAMRUBRIQETATCPTA.IDRUBRIQUE = @idrubrique 
                        ORDER BY RUBRIQUEETATCPTA.NUORDRE
                    ";

            myDbT.addParameter("@idrubrique", idRubrique);

            return myDbT.getList<ParamRubriqEtatCptaDto>(sql);
        }

        public void incrementFromNuordre(int idEtatCpta, int nuOrdre)
        {
            // Moves every heading of the statement at or after the given position up by one to
            // free that slot. For example, positions 1, 2, 3 with nuOrdre 2 become 1, 3, 4.
            string sql = " UPDATE RUBRIQUEETATCPTA "
                + " SET NUORDRE = NUORDRE + 1 "
                + " WHERE NUORDRE >= @nuordre "
                + " AND IDETATCPTA = @idetatcpta ";

            myDbT.addParameter("@nuordre", nuOrdre);
            myDbT.addParameter("@idetatcpta", idEtatCpta);

            myDbT.runSQL(sql);
        }
    }
}
