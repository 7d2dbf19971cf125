/*
 * Reads and writes schedule and payment rows through SQL run on myDbT, inherited from
 * BaseRepository<Paiement>. Each method binds its parameters with addParameter or map before
 * calling getList or runSQL, so the bindings have to come before the call that runs the statement.
 * getDetailEcheancier and getEcheancier each compute due rows and subtract PAIEMENT totals from a
 * running cumul. validEcheance writes the PAIEMENT rows those totals read back, and
 * GetListPaiementByIdLocation lists them.
 */
using System.Collections.Generic;
using System.Collections;
using Locations_api.Models.Finances;
using Locations_api.Shared;
using System.Data.Common;
using Locations_api.Models.Document;
using Locations_api.Dtos.FinancesDtos;

namespace Locations_api.Repositories.FinancesRepositories {
    [Repository]
    public class PaiementRepository : BaseRepository<Paiement> {

        public List<EcheancierDTO> getDetailEcheancier(EcheancierDTO echeancier) {
            // Regular amounts come from MTPAIEMENT expanded over the year sequence and PCITE
            // months; loan lines (origin type 26) are computed from EMPRUNT in the UNION branch,
            // their cumul summing the loan's instalments of that type in VIEW_ECHEANCIER since DTPREMECH.
            // MTPAIEMENT is the part of the period amount not yet covered by payments, capped at
            // the period amount: with mtp 500, cumul 1500 and 1200 already paid, it is LEAST(500,
            // 300) = 300.
            string sql = @" 
                            SELECT  STR_TO_DATE(v.dt1, '%Y%m%d') date, 
                                    v.idlocation idlocation, LOCATION.libellemnemo libellemnemo, v.idmtpaiement, v.fournisseur, 
                                    v.idtyppaiementorig idtyppaiementorig, v.idtyppaiement idtyppaiement, v.libelletyppaiement libelletyppaiement, 
                                    v.idlocataire idlocataire, CONCAT(LOCATAIRE.NOM, ' ', LOCATAIRE.PRENOM) nomlocataire, v.idemprunt,
                                    v.mtp, v.cumul, SUM(IFNULL( PAIEMENT.MTPAIEMENT, 0)), v.mtp mtecheance, 
                                    LEAST(v.mtp, v.cumul - SUM(IFNULL( PAIEMENT.MTPAIEMENT, 0))) MTPAIEMENT, v.cumul mtcumul 
                            FROM    LOCATION, 
                                    ( 
                                        SELECT  distinct CONCAT(ANNEE.seq, PCITE.LIBELLE, LPAD(JOURECH, 2, '0')) dt1, MTPAIEMENT.IDMTPAIEMENT, MTPAIEMENT.FOURNISSEUR, 
                                                LOCTYPPAIEMENT.IDTYPPAIEMENT, LOCTYPPAIEMENT.IDTYPPAIEMENTORIG, TYPPAIEMENT.LIBELLE libelletyppaiement, MTPAIEMENT.IDLOCATION, MTPAIEMENT.IDLOCATAIRE, 0 idemprunt,
                                                sum(MTPAIEMENT.MTPAIEMENT) OVER(PARTITION BY MTPAIEMENT.IDLOCATION, LOCTYPPAIEMENT.IDTYPPAIEMENT, CONCAT(LPAD(JOURECH, 2, '0'), '/', PCITE.LIBELLE, '/', ANNEE.seq) ORDER BY CONCAT(ANNEE.seq, PCITE.LIBELLE, LPAD(JOURECH, 2, '0'))) mtp, 
                                                sum(MTPAIEMENT.MTPAIEMENT) OVER(PARTITION BY MTPAIEMENT.IDLOCATION, LOCTYPPAIEMENT.IDTYPPAIEMENT, MTPAIEMENT.IDLOCATAIRE ORDER BY CONCAT(ANNEE.seq, PCITE.LIBELLE, LPAD(JOURECH, 2, '0'))) cumul 
                                        FROM TYPPAIEMENT, LOCTYPPAIEMENT, PARM, seq_2015_to_2026 ANNEE, MTPAIEMENT, PCITE 
                                        WHERE MTPAIEMENT.PCITE         = PCITE.IDPCITE 
                                        AND MTPAIEMENT.MTPAIEMENT     <> 0 
                                        AND MTPAIEMENT.IDTYPPAIEMENT = LOCTYPPAIEMENT.IDTYPPAIEMENT 
                                        AND LOCTYPPAIEMENT.IDTYPPAIEMENTORIG <> 26
                                        AND MTPAIEMENT.IDLOCATION = LOCTYPPAIEMENT.IDLOCATION 
                                        AND LOCTYPPAIEMENT.IDTYPPAIEMENT = TYPPAIEMENT.IDTYPPAIEMENT 
                                        AND PARM.IDPARM = 'MOISECHEANCIER' 
                                        AND STR_TO_DATE(concat(LPAD(JOURECH, 2, '0'), '/', PCITE.LIBELLE, '/', ANNEE.seq), '%d/%m/%Y') between MTPAIEMENT.DTDEBUT and IFNULL(MTPAIEMENT.DTFIN, '9999-12-31') 
                                        AND STR_TO_DATE(concat(LPAD(JOURECH, 2, '0'), '/', PCITE.LIBELLE, '/', ANNEE.seq), '%d/%m/%Y') <= DATE_ADD(NOW(), INTERVAL PARM.ENTIER MONTH) 
                                        AND concat(ANNEE.seq, '-', PCITE.LIBELLE, '-', LPAD(JOURECH, 2, '0')) <= @dtpaiement 
                                        UNION ALL
                                        SELECT  distinct CONCAT(ANNEE.seq, LPAD(MOIS.IDMOIS, 2, '0'), LPAD(DAY(EMPRUNT.DTPREMECH), 2, '0')), 0, 'bq', 
                                                LOCTYPPAIEMENT.IDTYPPAIEMENT, LOCTYPPAIEMENT.IDTYPPAIEMENTORIG, TYPPAIEMENT.LIBELLE, LOCTYPPAIEMENT.IDLOCATION, 0, 
			                                    EMPRUNT.IDEMPRUNT, 
                                                CASE 
                                                    WHEN LOCTYPPAIEMENT.IDTYPPAIEMENT = 27 THEN CAST(ROUND(POWER(1+EMPRUNT.TXEMPRUNT/1200, 1+TIMESTAMPDIFF(MONTH, EMPRUNT.DTPREMECH, STR_TO_DATE(CONCAT(DAY(EMPRUNT.DTPREMECH), ',', LPAD(MOIS.IDMOIS, 2, '0'), ',', ANNEE.seq), '%d,%m,%Y'))-1)*(EMPRUNT.MTEMPRUNT*EMPRUNT.TXEMPRUNT/1200)/(POWER(1+EMPRUNT.TXEMPRUNT/1200, EMPRUNT.DUREE)-1), 6) AS DECIMAL(8,2))
                                                    WHEN LOCTYPPAIEMENT.IDTYPPAIEMENT = 28 THEN CAST(ROUND(((MTEMPRUNT*TXEMPRUNT/1200)/(1-POWER(1+TXEMPRUNT/1200, -DUREE))*(1-POWER((1+TXEMPRUNT/1200), -(DUREE-TIMESTAMPDIFF(MONTH, DTPREMECH, STR_TO_DATE(CONCAT(DAY(EMPRUNT.DTPREMECH), ',', LPAD(MOIS.IDMOIS, 2, '0'), ',', ANNEE.seq), '%d,%m,%Y')))))/(TXEMPRUNT/1200))*(TXEMPRUNT/1200), 6)  AS DECIMAL(8,2))
                                                    WHEN LOCTYPPAIEMENT.IDTYPPAIEMENT = 29 THEN CAST(((MTEMPRUNT*TXEMPRUNT/1200)/(1-POWER(1+TXEMPRUNT/1200, -DUREE))*(1-POWER((1+TXEMPRUNT/1200), -(DUREE-TIMESTAMPDIFF(MONTH, DTPREMECH, STR_TO_DATE(CONCAT(DAY(EMPRUNT.DTPREMECH), ',', LPAD(MOIS.IDMOIS, 2, '0'), ',', ANNEE.seq), '%d,%m,%Y')))))/(TXEMPRUNT/1200))*(TXASS/1200) AS DECIMAL(8,2))
                                                    ELSE 0
                                                END,
                                                (SELECT SUM(w.mtp) FROM VIEW_ECHEANCIER w WHERE w.idemprunt = EMPRUNT.IDEMPRUNT AND w.idlocation = LOCTYPPAIEMENT.IDLOCATION
                                                    AND w.idtyppaiement = LOCTYPPAIEMENT.IDTYPPAIEMENT AND STR_TO_DATE(w.dt1, '%Y%m%d') BETWEEN EMPRUNT.DTPREMECH AND @dtpaiement)
                                        FROM EMPRUNT, LOCEMPRUNT, TYPPAIEMENT, LOCTYPPAIEMENT, seq_2015_to_2026 ANNEE, MOIS
                                        WHERE LOCTYPPAIEMENT.IDTYPPAIEMENTORIG = 26
                                        AND LOCTYPPAIEMENT.IDLOCATION = @idlocation
                                        AND LOCTYPPAIEMENT.IDTYPPAIEMENT = TYPPAIEMENT.IDTYPPAIEMENT 
                                        AND CONCAT(ANNEE.seq, '-', LPAD(MOIS.IDMOIS, 2, '0'), '-', LPAD(DAY(EMPRUNT.DTPREMECH), 2, '0')) = @dtpaiement
                                        AND LOCEMPRUNT.IDLOCATION = LOCTYPPAIEMENT.IDLOCATION
                                        AND LOCEMPRUNT.IDEMPRUNT = EMPRUNT.IDEMPRUNT
                                    ) v 
                                    INNER JOIN LOCTYPPAIEMENT 
                                        ON v.IDTYPPAIEMENT = LOCTYPPAIEMENT.IDTYPPAIEMENT 
                                        AND v.IDLOCATION = LOCTYPPAIEMENT.IDLOCATION
                                        AND LOCTYPPAIEMENT.IDTYPPAIEMENTORIG = @idtyppaiementorig 
                                    LEFT OUTER JOIN LOCATAIRE 
                                        ON v.idlocataire = LOCATAIRE.IDLOCATAIRE 
                                    LEFT OUTER JOIN PAIEMENT 
                                        ON v.idlocataire = PAIEMENT.IDLOCATAIRE 
                                        AND v.idlocation = PAIEMENT.idlocation 
                                        AND v.idemprunt = PAIEMENT.IDEMPRUNT
                                        AND LOCTYPPAIEMENT.IDTYPPAIEMENT = PAIEMENT.IDTYPPAIEMENT 
                            WHERE   v.idlocation = LOCATION.idlocation 
                            AND     LOCATION.IDLOCATION = @idlocation
                            AND     v.mtp <> 0  
                            AND     v.dt1 = @dtpaiementYMD 
                            GROUP BY    LOCATION.libellemnemo, LOCATAIRE.NOM, v.libelletyppaiement, v.dt1, 
                                        v.idtyppaiement, v.idlocation, v.idlocataire, v.idemprunt, v.cumul, v.mtp, v.idmtpaiement, 
                                        v.fournisseur, v.IDTYPPAIEMENTORIG
                            ORDER BY 1, 2
                        ";
            // The outer join on LOCTYPPAIEMENT keeps only types with this origin, so
            // echeancier.idtyppaiement must hold the origin type; origin 26 is served by the loan
            // branch, any other origin by the MTPAIEMENT branch.
            myDbT.addParameter("@idtyppaiementorig", echeancier.idtyppaiement);
            // As yyyy-MM-dd text, @dtpaiement is compared as a string with branch one's built
            // dates. The loan branch's built date must equal it, so a loan line appears only on a
            // day whose day of month is DAY(EMPRUNT.DTPREMECH). It also caps the VIEW_ECHEANCIER
            // cumul. These string matches assume PCITE.LIBELLE holds a two-digit month.
            myDbT.addParameter("@dtpaiement", echeancier.date.ToString("yyyy-MM-dd"));
            // dt1 is yyyyMMdd text, so the outer filter compares strings: 2024-03-05 becomes
            // 20240305.
            myDbT.addParameter("@dtpaiementYMD", echeancier.date.ToString("yyyyMMdd"));
            // @idlocation filters the loan branch and the outer query, while branch one is
            // narrowed only by the outer WHERE. PAIEMENT joins on tenant, location, loan and type
            // with no date bound, so every payment counts against cumul. Loan lines carry tenant 0
            // and the others carry loan 0, so only payments stored with those zeros match.
            myDbT.addParameter("@idlocation", echeancier.idlocation);
            myDbT.addParameter("@idlocataire", echeancier.idlocataire);
            myDbT.addParameter("@idtyppaiement", echeancier.idtyppaiement);
            // Loan amounts use r = TXEMPRUNT/1200 and k = whole months from DTPREMECH to the row's
            // day. Type 27 is P·r·(1+r)^k / ((1+r)^DUREE − 1), the principal part of a constant
            // instalment. Type 28 is r times the balance still due, A·(1 − (1+r)^−(DUREE−k))/r,
            // where A = P·r/(1 − (1+r)^−DUREE). Type 29 applies TXASS/1200 to that same balance.
            // For P 120000 at 2.4 over 240 months with k = 0: A ≈ 630.05, interest 240.00 and
            // principal ≈ 390.05.
            return myDbT.getList<EcheancierDTO>(sql);
        }

        /// <summary>
        /// Lists every VIEW_ECHEANCIER line across all locations up to now plus the MOISECHEANCIER
        /// months, along with what remains unpaid. The inner query sums mtp and cumul per day,
        /// location, origin type, tenant and loan, exposes the origin type as idtyppaiement, and
        /// drops view rows whose mtp exceeds their cumul. mtpaiement is LEAST(|mtp|, cumul − paid),
        /// with payments taken with the sign of mtp: mtp 400, cumul 1200 and 1000 paid give
        /// LEAST(400, 200) = 200.
        /// </summary>
        public List<EcheancierDTO> getEcheancier() {
            // In MySQL '#' comments out the rest of its line, so the tenant condition has no
            // effect. The ON clause is 1=1 plus location, loan (or a NULL loan) and type, so
            // payments from every tenant of the location count in each tenant's group.
            // PAIEMENT.IDTYPPAIEMENT is matched against the origin type.
            string sql = @"
                SELECT DATE, x.idlocation, libellemnemo, x.idtyppaiement, libelletyppaiement, x.idlocataire, nomlocataire, x.idemprunt, mtp mtecheance, cumul,
                LEAST(ABS(mtp), cumul - SUM(ABS(IFNULL( PAIEMENT.MTPAIEMENT, 0) * IF(mtp > 0, 1, -1)))) mtpaiement
                FROM (
	                SELECT  STR_TO_DATE(v.dt1, '%Y%m%d') DATE, 
           	                v.idlocation idlocation, LOCATION.libellemnemo libellemnemo, 
			                v.idtyppaiementorig idtyppaiement, v.libelletyppaiement libelletyppaiement, 
                            v.idlocataire idlocataire, CONCAT(LOCATAIRE.NOM, ' ', LOCATAIRE.PRENOM) nomlocataire, 
                            v.idemprunt, sum(v.mtp) mtp, SUM(v.cumul) cumul
	                FROM    PARM, LOCATION, VIEW_ECHEANCIER v 
   			                LEFT OUTER JOIN LOCATAIRE 
				            ON v.idlocataire = LOCATAIRE.IDLOCATAIRE
                   WHERE   	v.idlocation = LOCATION.idlocation
                   AND 		v.dt1 <= DATE_ADD(NOW(), INTERVAL PARM.ENTIER MONTH) 
                   AND 		PARM.IDPARM = 'MOISECHEANCIER' 
                   AND     	v.mtp <= v.cumul
                   GROUP BY LOCATION.libellemnemo, LOCATAIRE.NOM, v.libelletyppaiement, v.dt1, 
                            v.idtyppaiementorig, v.idlocation, v.idlocataire, v.idemprunt
	                ORDER BY 1, 2 
                ) x     LEFT OUTER JOIN PAIEMENT
    	                ON 1=1 # x.idlocataire = PAIEMENT.IDLOCATAIRE 
    	                AND x.idlocation = PAIEMENT.IDLOCATION
                      AND (x.idemprunt = PAIEMENT.IDEMPRUNT OR x.idemprunt IS NULL)
                      AND x.idtyppaiement = PAIEMENT.IDTYPPAIEMENT
                GROUP BY DATE, x.idlocation, libellemnemo, x.idtyppaiement, libelletyppaiement, x.idlocataire, nomlocataire, x.idemprunt, mtp, cumul";
            return myDbT.getList<EcheancierDTO>(sql);
        }

        /// <summary>
        /// Records one PAIEMENT row from a schedule line. Its id comes from
        /// myDbT.getAutoincrement("PAIEMENT"), called before the INSERT, and IDLOCATIONGRP,
        /// CDFICTIF and IDPAIEMENTLOC are written as 0.
        /// </summary>
        public void validEcheance(EcheancierDTO echeance) {
            string sql;
            int newId = myDbT.getAutoincrement("PAIEMENT");
            sql = @" INSERT INTO PAIEMENT ( 
                    IDPAIEMENT, IDLOCATION, IDLOCATIONGRP, IDEMPRUNT, IDLOCATAIRE, IDTYPPAIEMENT, IDMTPAIEMENT, 
                    DTPAIEMENT, DTPAIEMENTREEL, MTPAIEMENT, CDFICTIF, IDPAYEUR, IDPAIEMENTLOC 
                 ) 
                 VALUES ( 
                    @id, @idlocation, 0, @idemprunt, @idlocataire, @idtyppaiement, @idmtpaiement, 
                    @date, @datepaiementreel, @mtpaiement, 0, @idpayeur, 0
                 ) 
            ";
            // Only id is bound explicitly; every other placeholder is left to map(echeance).
            myDbT.map(echeance);
            myDbT.addParameter("id", newId);
            myDbT.runSQL(sql);
        }

        /// <summary>
        /// Returns every PAIEMENT row of the location with its type label and tenant name. The LEFT
        /// JOINs keep payments with no matching type or tenant, and these get NULL labels because
        /// CONCAT with a NULL gives NULL.
        /// </summary>
        public IEnumerable<PaiementDto> GetListPaiementByIdLocation(int idLocation) {
            string sql = @" 
                        SELECT PAIEMENT.*, TYPPAIEMENT.LIBELLE libelletyppaiement, CONCAT(LOCATAIRE.NOM, ' ' , LOCATAIRE.PRENOM) libellelocataire 
                        FROM PAIEMENT 
                        LEFT OUTER JOIN TYPPAIEMENT ON PAIEMENT.IDTYPPAIEMENT = TYPPAIEMENT.IDTYPPAIEMENT 
                        LEFT OUTER JOIN LOCATAIRE ON PAIEMENT.IDLOCATAIRE = LOCATAIRE.IDLOCATAIRE 
                        WHERE PAIEMENT.IDLOCATION = @idlocation 
                     ";
            myDbT.addParameter("@idlocation", idLocation);
            return myDbT.getList<PaiementDto>(sql);
        }

    }

}
