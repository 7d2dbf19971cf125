/*
 * Finds the periods for which a tenant's dues are covered by payments but no QUITTANCE row exists
 * yet. It reads VIEW_ECHEANCIER rows for the tenant, keeps only the payment type whose origin id
 * is 22, sums the tenant's matching payments per row and drops rows already having a QUITTANCE for
 * the same tenant and period. Only the period column is selected.
 */
using System.Collections.Generic;
using Locations_api.Models.Locataire;
using Locations_api.Shared;


namespace Locations_api.Repositories.LocataireRepositories
{
    [Repository]
    public class QuittanceRepository : BaseRepository<Quittance>
    {
        /// <summary>
        /// A row qualifies when LEAST(mtp, cumul minus all payments) is at most zero: with mtp 500
        /// and cumul 1500, payments of 1500 give 0 and the period is returned, while 1200 gives 300
        /// and it is not. The QUITTANCE match uses the first six characters of dt1, but periode is
        /// the whole dt1 cast to an integer.
        /// </summary>
        public List<Quittance> getListQuittanceToCreate(int idlocataire)
        {
            string query = $@"
                            SELECT  CAST(v.dt1 AS SIGNED INTEGER) periode
                            FROM    LOCATION, VIEW_ECHEANCIER v 
                                    INNER JOIN LOCTYPPAIEMENT 
                                        ON v.IDTYPPAIEMENTORIG = LOCTYPPAIEMENT.IDTYPPAIEMENTORIG 
                                    LEFT OUTER JOIN LOCATAIRE 
                                        ON v.idlocataire = LOCATAIRE.IDLOCATAIRE
                                    LEFT OUTER JOIN PAIEMENT 
                                        ON v.idlocataire = PAIEMENT.IDLOCATAIRE 
                                        AND v.idlocation = PAIEMENT.idlocation
                                        AND LOCTYPPAIEMENT.IDTYPPAIEMENT = PAIEMENT.IDTYPPAIEMENT
                                    LEFT OUTER JOIN QUITTANCE
                                        ON QUITTANCE.PERIODE = SUBSTRING(v.dt1, 1, 6)
                                        AND QUITTANCE.IDLOCATAIRE = v.IDLOCATAIRE
                            WHERE   v.idlocation = LOCATION.idlocation
                            AND     v.IDLOCATAIRE = @idlocataire
                            AND     v.idlocation = LOCTYPPAIEMENT.IDLOCATION
                            AND LOCTYPPAIEMENT.IDTYPPAIEMENTORIG = 22
                            AND     v.mtp <= v.cumul
                            AND QUITTANCE.PERIODE IS NULL
                            GROUP BY    LOCATION.libellemnemo, LOCATAIRE.NOM, v.libelletyppaiement, v.dt1, 
                                        v.idtyppaiementorig, v.idlocation, v.idlocataire, v.cumul, v.mtp 
                            HAVING      LEAST(v.mtp, v.cumul - SUM(IFNULL( PAIEMENT.MTPAIEMENT, 0))) <= 0 
                            ORDER BY 1
                        ";

            myDbT.addParameter("@idlocataire", idlocataire);
            return myDbT.getList<Quittance>(query);
        }
    }
}
