/*
 * Deletes a location's payment-type links and loads them grouped by parent type. Each link row
 * carries a parent type in IDTYPPAIEMENTORIG and a detail type in IDTYPPAIEMENT.
 */
using Locations_api.Dtos.PaiementDtos;
using Locations_api.Models.Finances;
using Locations_api.Shared;
using MySqlConnector;

namespace Locations_api.Repositories.FinancesRepositories
{
    [Repository]
    public class LocTypPaiementRepository : BaseRepository<LocTypPaiement>
    {
        /// <summary>
        /// Removes every detail link under one parent type for the location.
        /// </summary>
        public void supprimerLocTypPaiement(int idLocation, int idTypPaiement)
        {
            string sql = @" 
                        DELETE FROM LOCTYPPAIEMENT 
                        WHERE IDLOCATION = @idlocation
                        AND IDTYPPAIEMENTORIG = @idtyppaiement
                    ";

            myDbT.addParameter("@idlocation", idLocation);
            myDbT.addParameter("@idtyppaiement", idTypPaiement);

            myDbT.runSQL(sql);
        }

        /// <summary>
        /// Removes only the link for one detail type.
        /// </summary>
        public void supprimerLocTypPaiementDetail(int idLocation, int idTypPaiementDetail)
        {
            string sql = @" 
                        DELETE FROM LOCTYPPAIEMENT 
                        WHERE IDLOCATION = @idlocation
                        AND IDTYPPAIEMENT = @idtyppaiementdetail
                    ";

            myDbT.addParameter("@idlocation", idLocation);
            myDbT.addParameter("@idtyppaiementdetail", idTypPaiementDetail);

            myDbT.runSQL(sql);
        }

        public List<LocTypPaiementDto> getListLocTypPaiement(int idlocation)
        {
            // DISTINCT collapses the several link rows that share a parent type into one entry per
            // parent.
            string sql = @"
                        SELECT DISTINCT TYPPAIEMENT.*, LOCTYPPAIEMENT.IDLOCATION
                        FROM TYPPAIEMENT, LOCTYPPAIEMENT 
                        WHERE LOCTYPPAIEMENT.idlocation = @idlocation
                        AND LOCTYPPAIEMENT.IDTYPPAIEMENTORIG = TYPPAIEMENT.IDTYPPAIEMENT
                    ";

            myDbT.addParameter("@idlocation", idlocation);

            var locTypPaiements = myDbT.getList<LocTypPaiementDto>(sql);

            string sql2 = @" 
                        SELECT TYPPAIEMENT.*
                        FROM TYPPAIEMENT, LOCTYPPAIEMENT
                        WHERE LOCTYPPAIEMENT.IDLOCATION = @idlocation
                        AND LOCTYPPAIEMENT.IDTYPPAIEMENTORIG = @idtyppaiement
                        AND LOCTYPPAIEMENT.IDTYPPAIEMENT = TYPPAIEMENT.IDTYPPAIEMENT
                    ";

            // One extra query runs per parent to attach its detail types. Both parameters are
            // added again on each pass.
            foreach (var locTypPaiement in locTypPaiements)
            {
                myDbT.addParameter("@idlocation", idlocation);
                myDbT.addParameter("@idtyppaiement", locTypPaiement.idtyppaiement);

                locTypPaiement.typpaiement = myDbT.getList<TypPaiement>(sql2);
            }

            return locTypPaiements;
        }
    }
}
