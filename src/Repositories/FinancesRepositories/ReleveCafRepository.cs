/*
 * Reads RELEVECAF rows and their tenants through the inherited myDbT. getList runs one header
 * query, then one detail query per header, binding @idrelevecaf before each; getLocataires
 * separates tenants paid through the latest RELEVECAF from all others.
 */
using Locations_api.Models.Document;
using Locations_api.Models.Finances;
using Locations_api.Shared;
using Locations_api.Dtos.FinancesDtos;
using System.Collections.Generic;

namespace Locations_api.Repositories.FinancesRepositories {

    [Repository]
    public class ReleveCafRepository : BaseRepository<ReleveCaf> {

        /// <summary>
        /// Headers count and total only payments with IDPAYEUR 1, so a RELEVECAF row with none of
        /// them does not appear.
        /// </summary>
        public List<ReleveCafDto> getList() {
            string sql = @" 
                            SELECT IDRELEVECAF, DTRELEVECAF, IDDOC, SUM(PAIEMENT.MTPAIEMENT) MTRELEVE, COUNT(*) NBLIGNES 
                            FROM PAIEMENT, PAIEMENTRELEVECAF, RELEVECAF 
                            WHERE RELEVECAF.IDRELEVECAF = PAIEMENTRELEVECAF.IDRELEVE
                            AND PAIEMENTRELEVECAF.IDPAIEMENT = PAIEMENT.IDPAIEMENT
							AND PAIEMENT.IDPAYEUR = 1
                            GROUP BY IDRELEVECAF, DTRELEVECAF, IDDOC
                        ";
            List<ReleveCafDto> releveCafs = this.myDbT.getList<ReleveCafDto>(sql);
            // The detail query has no IDPAYEUR filter and inner-joins LOCATAIRE, so its lines
            // include other payers and leave out payments with no tenant; their sum need not equal
            // MTRELEVE.
            string sqlListPaiementReleveByIdReleveCaf = @"
                                SELECT CONCAT(LOCATAIRE.NOM, ' ', LOCATAIRE.PRENOM) nomprenom, LOCATAIRE.IDLOCATAIRE, PAIEMENT.IDPAIEMENT, PAIEMENT.MTPAIEMENT 
                                FROM LOCATAIRE, PAIEMENT, PAIEMENTRELEVECAF
                                WHERE PAIEMENTRELEVECAF.IDRELEVE = @idrelevecaf
                                AND PAIEMENTRELEVECAF.IDPAIEMENT = PAIEMENT.IDPAIEMENT
                                AND PAIEMENT.IDLOCATAIRE = LOCATAIRE.IDLOCATAIRE
                            ";
            foreach(var releve in releveCafs) {
                myDbT.addParameter("@idrelevecaf", releve.idrelevecaf);
                releve.listPaiementReleveCaf = this.myDbT.getList<PaiementReleveCafDto>(sqlListPaiementReleveByIdReleveCaf);
            }

            return releveCafs;
        }

        /// <summary>
        /// The latest relevé is every RELEVECAF row at MAX(DTRELEVECAF). Its tenants are labelled
        /// 'Dernier relevé', all other tenants carry their location's LIBELLEMNEMO, and UNION drops
        /// duplicates. With RELEVECAF empty, MAX is NULL, the first branch returns nothing and
        /// every tenant with a location is listed with its LIBELLEMNEMO.
        /// </summary>
        public List<LocataireReleveCaf> getLocataires() {
            string sql = @"
                        SELECT DISTINCT LOCATAIRE.IDLOCATAIRE, NOM, PRENOM, 'Dernier relevé' libellemnemo
                        FROM LOCATION, LOCATAIRE, PAIEMENT, PAIEMENTRELEVECAF, RELEVECAF
                        WHERE RELEVECAF.DTRELEVECAF = (SELECT MAX(DTRELEVECAF) FROM RELEVECAF)
                        AND RELEVECAF.IDRELEVECAF = PAIEMENTRELEVECAF.IDRELEVE
                        AND PAIEMENTRELEVECAF.IDPAIEMENT = PAIEMENT.IDPAIEMENT
                        AND PAIEMENT.IDLOCATAIRE = LOCATAIRE.IDLOCATAIRE
                        AND LOCATAIRE.IDLOCATION = LOCATION.IDLOCATION
                        UNION
                        SELECT LOCATAIRE.IDLOCATAIRE, NOM, PRENOM, LIBELLEMNEMO
                        FROM LOCATION, LOCATAIRE
                        WHERE LOCATAIRE.IDLOCATION = LOCATION.IDLOCATION
                        AND NOT EXISTS (
                            SELECT 1 
                            FROM PAIEMENT, PAIEMENTRELEVECAF, RELEVECAF
                            WHERE RELEVECAF.DTRELEVECAF = (SELECT MAX(DTRELEVECAF) FROM RELEVECAF)
                            AND RELEVECAF.IDRELEVECAF = PAIEMENTRELEVECAF.IDRELEVE
                            AND PAIEMENTRELEVECAF.IDPAIEMENT = PAIEMENT.IDPAIEMENT
                            AND PAIEMENT.IDLOCATAIRE = LOCATAIRE.IDLOCATAIRE
                        )
                       ";
            return myDbT.getList<LocataireReleveCaf>(sql);
        }

    }
 
}
