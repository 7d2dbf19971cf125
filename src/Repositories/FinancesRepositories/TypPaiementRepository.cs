/*
 * Looks up the TYPPAIEMENT rows used by one location through the inherited myDbT.
 */
using Locations_api.Models.Document;
using Locations_api.Models.Finances;
using Locations_api.Shared;
using System.Collections.Generic;
using System.Data.Common;

namespace Locations_api.Repositories.FinancesRepositories {

    [Repository]
    public class TypPaiementRepository : BaseRepository<TypPaiement> {

        /// <summary>
        /// Returns origin types rather than the location's own types: LOCTYPPAIEMENT rows are
        /// matched on IDTYPPAIEMENTORIG, so three rows with origin 26 yield the single TYPPAIEMENT
        /// 26.
        /// </summary>
        public List<TypPaiement> getMainList(int idLocation) {
            string sql = @" 
                        SELECT DISTINCT TYPPAIEMENT.* 
                        FROM LOCTYPPAIEMENT, TYPPAIEMENT 
                        WHERE LOCTYPPAIEMENT.IDLOCATION = @idlocation 
                        AND TYPPAIEMENT.IDTYPPAIEMENT = LOCTYPPAIEMENT.IDTYPPAIEMENTORIG 
                    ";
            myDbT.addParameter("@idlocation", idLocation);
            return myDbT.getList<TypPaiement>(sql);
        }

    }

}
