/*
 * Reads, saves and deletes invoice rows and totals invoiced amounts by year. save either takes the
 * next auto-increment value or keeps the given id, and writes through a single insert-or-update.
 */
using Locations_api.Models.Finances;
using Locations_api.Shared;

namespace Locations_api.Repositories.FinancesRepositories
{
    [Repository]
    public class FactureRepository : BaseRepository<Facture>
    {
        public Facture get(int idfacture)
        {
            string sql = " SELECT * "
                        + " FROM FACTURE "
                        + " WHERE IDFACTURE = @idfacture ";

            myDbT.addParameter("@idfacture", idfacture);

            return myDbT.getObject<Facture>(sql);
        }

        /// <summary>
        /// An id of 0 gets the table's next auto-increment value; otherwise the row with that id is
        /// updated. IDLOCATION and SCAN are absent from the update list, so on an existing row they
        /// keep their stored values. The returned id is the one written.
        /// </summary>
        public int save(Facture facture)
        {
            facture.idfacture = facture.idfacture == 0 ? myDbT.getAutoincrement("FACTURE") : facture.idfacture;

            string sql = " INSERT INTO FACTURE "
                        + " (IDFACTURE, IDLOCATION, DATE, ENSEIGNE, MTFACTURE,  MTFACTUREREEL, MTFRSLIVR, SCAN, IDDOC, NUFACT)"

                        + " VALUES (@idfacture, @idlocation, @date, @enseigne, @mtfacture, @mtfacturereel, @mtfrslivr, @scan, @iddoc, @nufact) "

                        + " ON DUPLICATE KEY UPDATE "
                        + " DATE = @date, "
                        + " ENSEIGNE = @enseigne, "
                        + " MTFACTUREREEL = @mtfacturereel, "
                        + " MTFRSLIVR = @mtfrslivr, "
                        + " MTFACTURE = @mtfacture, "
                        + " IDDOC = @iddoc, "
                        + " NUFACT = @nufact ";

            // map is the only step between building the statement and runSQL, so it supplies the
            // facture's values for the @ names.
            myDbT.map(facture);

            myDbT.runSQL(sql);

            return facture.idfacture;
        }

        public void delete(int idfacture)
        {
            string sql = " DELETE FROM FACTURE WHERE IDFACTURE = @idfacture ";

            myDbT.addParameter("@idfacture", idfacture);

            myDbT.runSQL(sql);
        }

        public void deleteDoc(int iddoc)
        {
            // Invoices linked to the document keep their rows; only the link is cleared.
            string sql = " UPDATE FACTURE SET IDDOC = null WHERE IDDOC = @iddoc ";

            myDbT.addParameter("@iddoc", iddoc);

            myDbT.runSQL(sql);
        }

        public List<ImpotsDto> getImpots()
        {
            // The inner join keeps only invoices whose location exists. The result has one row per
            // year of the current and previous year that has invoices, so it holds at most two
            // rows.
            string sql = @" 
                        SELECT YEAR(DATE) annee, SUM(MTFACTUREREEL) montant
                        FROM LOCATION, FACTURE
                        WHERE FACTURE.IDLOCATION = LOCATION.IDLOCATION
                        AND YEAR(FACTURE.DATE) IN (YEAR(NOW()), YEAR(NOW()) - 1)
                        GROUP BY YEAR(DATE)
                    ";

            return myDbT.getList<ImpotsDto>(sql);
        }
    }
}
