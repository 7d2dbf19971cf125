/*
 * Builds accounting reports by sending MySQL queries through the inherited myDbT helper and
 * mapping the rows to DTO lists. The reports are ledger lines and per-account balances for one
 * location and year, rubric hierarchies, per-rubric statement totals, and the years offered for a
 * location. The innerSql fragment turns scheduled payment amounts, invoices, monthly annuity
 * splits of EMPRUNT and actual payments for one year into uniform rows tagged by step.
 * getGrandLivre and getBalance wrap it and join each row to an RGLCPTA rule to get its account and
 * its debit or credit side. Before running, methods replace placeholders with a sequence table
 * name and register their @-parameters on myDbT with addParameter. innerSql is only read, so calls
 * share no changing state in this class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Locations_api.Dtos.LmnpDtos;
using Locations_api.Models.Finances;
using Locations_api.Shared;

namespace Locations_api.Repositories.Lmnp
{
    /// <summary>
    /// Data access for the accounting statements; every query goes through myDbT, which is
    /// inherited from BaseRepository because it is not declared here.
    /// </summary>
    [Repository]
    public class EtatCptaRepository : BaseRepository<EtatCpta>
    {
        private string innerSql = @"
                    SELECT 	0 AS step, concat(seq,PCITE.LIBELLE,lpad(MTPAIEMENT.JOURECH,2,'0') ) AS dt,
                                LOCTYPPAIEMENT.IDTYPPAIEMENTORIG idtyppaiementorig, LOCTYPPAIEMENT.IDTYPPAIEMENTORIG idtyppaiement, 'O' cdengagement,
                                MTPAIEMENT.IDLOCATION idlocation, MTPAIEMENT.IDLOCATAIRE idlocataire, 
                                sum(MTPAIEMENT.MTPAIEMENT) mt, LOCTYPPAIEMENT.IDTYPPAIEMENTORIG uniqueid
                    from ((((TYPPAIEMENT join LOCTYPPAIEMENT) join ??table_sequence??) join MTPAIEMENT) join PCITE) 
                    where MTPAIEMENT.PCITE = PCITE.IDPCITE 
                    and MTPAIEMENT.MTPAIEMENT <> 0 
                    and MTPAIEMENT.IDTYPPAIEMENT = LOCTYPPAIEMENT.IDTYPPAIEMENT 
                    and MTPAIEMENT.IDLOCATION = LOCTYPPAIEMENT.IDLOCATION 
                    AND LOCTYPPAIEMENT.IDLOCATION = @idLocation
                    and LOCTYPPAIEMENT.IDTYPPAIEMENTORIG = TYPPAIEMENT.IDTYPPAIEMENT 
                    and str_to_date(CONCAT((lpad(MTPAIEMENT.JOURECH,2,'0')  ),'/',PCITE.LIBELLE,'/',seq),'%d/%m/%Y') between MTPAIEMENT.DTDEBUT and ifnull(MTPAIEMENT.DTFIN,'9999-12-31') 
                    AND seq = @annee
                    GROUP BY MTPAIEMENT.IDLOCATION,LOCTYPPAIEMENT.IDTYPPAIEMENTORIG,concat((lpad(MTPAIEMENT.JOURECH, 2, '0')  ), '/', PCITE.LIBELLE, '/', seq)
                    UNION ALL
                    SELECT 1, concat(seq,PCITE.LIBELLE,convert(lpad(MTPAIEMENT.JOURECH,2,'0') using latin1)),
                                LOCTYPPAIEMENT.IDTYPPAIEMENTORIG idtyppaiementorig, LOCTYPPAIEMENT.IDTYPPAIEMENT idtyppaiement, 'O', 
                                MTPAIEMENT.IDLOCATION, MTPAIEMENT.IDLOCATAIRE,
                                MTPAIEMENT.MTPAIEMENT, LOCTYPPAIEMENT.IDTYPPAIEMENT
                    from TYPPAIEMENT, LOCTYPPAIEMENT, ??table_sequence??, MTPAIEMENT, PCITE 
                    where MTPAIEMENT.PCITE = PCITE.IDPCITE 
                    and MTPAIEMENT.MTPAIEMENT <> 0 
                    and MTPAIEMENT.IDTYPPAIEMENT = LOCTYPPAIEMENT.IDTYPPAIEMENT 
                    AND LOCTYPPAIEMENT.IDTYPPAIEMENT <> LOCTYPPAIEMENT.IDTYPPAIEMENTORIG
                    and MTPAIEMENT.IDLOCATION = LOCTYPPAIEMENT.IDLOCATION 
                    and LOCTYPPAIEMENT.IDTYPPAIEMENT = TYPPAIEMENT.IDTYPPAIEMENT 
                    and str_to_date(concat(convert(lpad(MTPAIEMENT.JOURECH,2,'0') using latin1),'/',PCITE.LIBELLE,'/',seq),'%d/%m/%Y') between MTPAIEMENT.DTDEBUT and ifnull(MTPAIEMENT.DTFIN,'9999-12-31') 
                    AND seq = @annee
                    UNION ALL 
                    SELECT 2, DATE_FORMAT(FACTURE.DATE, '%Y%m%d'), 45, 45, 'N', FACTURE.IDLOCATION, 0, FACTURE.MTFACTURE, FACTURE.IDFACTURE 
                    FROM FACTURE
                    WHERE YEAR(FACTURE.DATE) = @annee
                    AND FACTURE.IDLOCATION = @idLocation
                    UNION ALL
                    SELECT distinct 3, DATE_FORMAT(STR_TO_DATE(CONCAT(DAY(EMPRUNT.DTPREMECH), ',', MOIS.IDMOIS, ',', seq), '%d,%m,%Y'), '%Y%m%d'), 
                            26, 28, 'O',
                            GROUPELOCATION.IDLOCATIONGRP, 0, 
                            ROUND(((MTEMPRUNT*TXEMPRUNT/1200)/(1-POWER(1+TXEMPRUNT/1200, -DUREE))*(1-POWER((1+TXEMPRUNT/1200), -(DUREE-TIMESTAMPDIFF(MONTH, DTPREMECH, STR_TO_DATE(CONCAT(DAY(EMPRUNT.DTPREMECH), ',', MOIS.IDMOIS, ',', seq), '%d,%m,%Y')))))/(TXEMPRUNT/1200))*(TXEMPRUNT/1200), 6),
                            EMPRUNT.IDEMPRUNT
                    FROM   PARM, ??table_sequence??, MOIS, EMPRUNT, LOCEMPRUNT, GROUPELOCATION 
                    WHERE  GROUPELOCATION.IDLOCATIONGRP = LOCEMPRUNT.IDLOCATION 
                    AND    LOCEMPRUNT.IDLOCATION = @idLocation
                    AND    LOCEMPRUNT.IDEMPRUNT = EMPRUNT.IDEMPRUNT 
                    AND    PARM.IDPARM = 'EMPRUNT' 
                    AND    STR_TO_DATE(CONCAT(DAY(EMPRUNT.DTPREMECH), ',', MOIS.IDMOIS, ',', seq), '%d,%m,%Y') BETWEEN EMPRUNT.DTPREMECH AND DATE_ADD(EMPRUNT.DTPREMECH, INTERVAL EMPRUNT.DUREE-1 MONTH) 
                    AND    seq = @annee
                    UNION ALL
                    SELECT distinct 4, DATE_FORMAT(STR_TO_DATE(CONCAT(DAY(EMPRUNT.DTPREMECH), ',', MOIS.IDMOIS, ',', seq), '%d,%m,%Y'), '%Y%m%d'), 
                            26, 29, 'O', 
                            GROUPELOCATION.IDLOCATIONGRP, 0, 
                            ROUND(((MTEMPRUNT*TXEMPRUNT/1200)/(1-POWER(1+TXEMPRUNT/1200, -DUREE))*(1-POWER((1+TXEMPRUNT/1200), -(DUREE-1-TIMESTAMPDIFF(MONTH, DTPREMECH, STR_TO_DATE(CONCAT(DAY(EMPRUNT.DTPREMECH), ',', MOIS.IDMOIS, ',', seq), '%d,%m,%Y')))))/(TXEMPRUNT/1200))*(TXASS/100), 6),
                            EMPRUNT.IDEMPRUNT
                    FROM   PARM, ??table_sequence??, MOIS, LOCEMPRUNT, EMPRUNT, GROUPELOCATION 
                    WHERE  GROUPELOCATION.IDLOCATIONGRP = LOCEMPRUNT.IDLOCATION
                    AND    LOCEMPRUNT.IDLOCATION = @idLocation
                    AND    LOCEMPRUNT.IDEMPRUNT = EMPRUNT.IDEMPRUNT
                    AND    PARM.IDPARM = 'EMPRUNT' 
                    AND    STR_TO_DATE(CONCAT(DAY(EMPRUNT.DTPREMECH), ',', MOIS.IDMOIS, ',', seq), '%d,%m,%Y') BETWEEN EMPRUNT.DTPREMECH AND DATE_ADD(EMPRUNT.DTPREMECH, INTERVAL EMPRUNT.DUREE-1 MONTH) 
                    AND    seq = @annee
                    UNION ALL
                    # Amortissement emprunt
                    SELECT distinct 5, DATE_FORMAT(STR_TO_DATE(CONCAT(DAY(EMPRUNT.DTPREMECH), ',', MOIS.IDMOIS, ',', seq), '%d,%m,%Y'), '%Y%m%d'), 
                            26, 27, 'O',
                            GROUPELOCATION.IDLOCATIONGRP, 0, 
                            (round((EMPRUNT.MTEMPRUNT*EMPRUNT.TXEMPRUNT/1200)/(1-POWER(1+EMPRUNT.TXEMPRUNT/1200, -EMPRUNT.DUREE)), 4)-ROUND(((MTEMPRUNT*TXEMPRUNT/1200)/(1-POWER(1+TXEMPRUNT/1200, -DUREE))*(1-POWER((1+TXEMPRUNT/1200), -(DUREE-TIMESTAMPDIFF(MONTH, DTPREMECH, STR_TO_DATE(CONCAT(DAY(EMPRUNT.DTPREMECH), ',', MOIS.IDMOIS, ',', seq), '%d,%m,%Y')))))/(TXEMPRUNT/1200))*(TXEMPRUNT/1200), 6)),
                            EMPRUNT.IDEMPRUNT
                    FROM   PARM, ??table_sequence??, MOIS, LOCEMPRUNT, EMPRUNT, GROUPELOCATION 
                    WHERE  GROUPELOCATION.IDLOCATIONGRP = LOCEMPRUNT.IDLOCATION 
                    AND    LOCEMPRUNT.IDLOCATION = @idLocation
                    AND    LOCEMPRUNT.IDEMPRUNT = EMPRUNT.IDEMPRUNT
                    AND    PARM.IDPARM = 'EMPRUNT' 
                    AND    STR_TO_DATE(CONCAT(DAY(EMPRUNT.DTPREMECH), ',', MOIS.IDMOIS, ',', seq), '%d,%m,%Y') BETWEEN EMPRUNT.DTPREMECH AND DATE_ADD(EMPRUNT.DTPREMECH, INTERVAL EMPRUNT.DUREE-1 MONTH) 
                    AND    seq = @annee
                    UNION ALL
                    # Emprunt
                    SELECT distinct 5, DATE_FORMAT(STR_TO_DATE(CONCAT(DAY(EMPRUNT.DTPREMECH), ',', MOIS.IDMOIS, ',', seq), '%d,%m,%Y'), '%Y%m%d'), 
                            26, 26, 'O',
                            GROUPELOCATION.IDLOCATIONGRP, 0, 
                            ROUND(((MTEMPRUNT*TXEMPRUNT/1200)/(1-POWER(1+TXEMPRUNT/1200, -DUREE))*(1-POWER((1+TXEMPRUNT/1200), -(DUREE-1-TIMESTAMPDIFF(MONTH, DTPREMECH, STR_TO_DATE(CONCAT(DAY(EMPRUNT.DTPREMECH), ',', MOIS.IDMOIS, ',', seq), '%d,%m,%Y')))))/(TXEMPRUNT/1200))*(TXASS/100), 6) +
                            ROUND(((MTEMPRUNT*TXEMPRUNT/1200)/(1-POWER(1+TXEMPRUNT/1200, -DUREE))*(1-POWER((1+TXEMPRUNT/1200), -(DUREE-TIMESTAMPDIFF(MONTH, DTPREMECH, STR_TO_DATE(CONCAT(DAY(EMPRUNT.DTPREMECH), ',', MOIS.IDMOIS, ',', seq), '%d,%m,%Y')))))/(TXEMPRUNT/1200))*(TXEMPRUNT/1200), 6) +
                            (round((EMPRUNT.MTEMPRUNT*EMPRUNT.TXEMPRUNT/1200)/(1-POWER(1+EMPRUNT.TXEMPRUNT/1200, -EMPRUNT.DUREE)), 4)-ROUND(((MTEMPRUNT*TXEMPRUNT/1200)/(1-POWER(1+TXEMPRUNT/1200, -DUREE))*(1-POWER((1+TXEMPRUNT/1200), -(DUREE-TIMESTAMPDIFF(MONTH, DTPREMECH, STR_TO_DATE(CONCAT(DAY(EMPRUNT.DTPREMECH), ',', MOIS.IDMOIS, ',', seq), '%d,%m,%Y')))))/(TXEMPRUNT/1200))*(TXEMPRUNT/1200), 6)),
                            EMPRUNT.IDEMPRUNT
                    FROM   PARM, ??table_sequence??, MOIS, LOCEMPRUNT, EMPRUNT, GROUPELOCATION 
                    WHERE  GROUPELOCATION.IDLOCATIONGRP = LOCEMPRUNT.IDLOCATION 
                    AND    LOCEMPRUNT.IDLOCATION = @idLocation
                    AND    LOCEMPRUNT.IDEMPRUNT = EMPRUNT.IDEMPRUNT
                    AND    PARM.IDPARM = 'EMPRUNT' 
                    AND    STR_TO_DATE(CONCAT(DAY(EMPRUNT.DTPREMECH), ',', MOIS.IDMOIS, ',', seq), '%d,%m,%Y') BETWEEN EMPRUNT.DTPREMECH AND DATE_ADD(EMPRUNT.DTPREMECH, INTERVAL EMPRUNT.DUREE-1 MONTH) 
                    AND    seq = @annee
                    UNION ALL
                    # Tréso
                    SELECT 6, DATE_FORMAT(PAIEMENT.DTPAIEMENTREEL, '%Y%m%d'), 
                            LOCTYPPAIEMENT.IDTYPPAIEMENTORIG, LOCTYPPAIEMENT.IDTYPPAIEMENT, 'N',
                            PAIEMENT.IDLOCATION, PAIEMENT.IDPAIEMENT,
                            PAIEMENT.MTPAIEMENT, PAIEMENT.IDPAIEMENT		
                    FROM LOCTYPPAIEMENT, PAIEMENT
                    WHERE PAIEMENT.IDTYPPAIEMENT = LOCTYPPAIEMENT.IDTYPPAIEMENT
                    AND PAIEMENT.IDLOCATION = LOCTYPPAIEMENT.IDLOCATION
                    AND LOCTYPPAIEMENT.IDLOCATION = @idLocation
                    AND YEAR(PAIEMENT.DTPAIEMENTREEL) = @annee
                ";

        public EtatCptaRepository() : base()
        {
        }

        /// <summary>
        /// Returns ledger lines for one location and year. Each innerSql row is joined to the
        /// RGLCPTA rule matching its original type, detail type, engagement code and location,
        /// which supplies the account number, label and side, and zero amounts are dropped. Rows
        /// are ordered by entry date, uniqueid, original type, location, the locataire column, then
        /// SENS descending, so 'D' lines come before 'C' lines within a group. Depreciation lines
        /// from sqlAmort are appended after all of them.
        /// </summary>
        public List<GrandLivreDto> getGrandLivre(int idLocation, int annee)
        {
            // For innerSql's loan rows, with r = TXEMPRUNT/1200 and n = DUREE, the instalment is M
            // = MTEMPRUNT*r/(1-(1+r)^-n) and the balance after k months is M*(1-(1+r)^-(n-k))/r.
            // Step 3 (type 28) is that balance times r, with k the months since DTPREMECH. Step 4
            // (type 29) is the balance one month later times TXASS/100. The first step 5 (type 27)
            // is M minus the step 3 amount, and the second step 5 (type 26) is the sum of all
            // three. At k = 0 the balance equals MTEMPRUNT, so 120000 at 1.2 gives 120 for step 3.
            string sql = @"
                        SELECT STR_TO_DATE(tmp.dt, '%Y%m%d') dtecriture, CPTECPTA.NUCPTE, CPTECPTA.LIBELLE libellecptecpta, 
                               RGLCPTA.SENS, tmp.mt mtecriture, tmp.idtyppaiementorig, tmp.idtyppaiement, tmp.idlocation, 
                               tmp.idlocataire, tmp.step, uniqueid
                        FROM CPTECPTA, RGLCPTA, (
                    " + innerSql + @"   ) tmp
                        WHERE tmp.idtyppaiementorig = RGLCPTA.IDTYPPAIEMENT
                        AND RGLCPTA.IDLOCATION = tmp.idlocation
                        AND tmp.idlocation = @idLocation
                        AND tmp.idtyppaiement = RGLCPTA.IDTYPPAIEMENTDETAIL
                        AND tmp.cdengagement = RGLCPTA.CDENGAGEMENT
                        AND RGLCPTA.IDCPTECPTA = CPTECPTA.IDCPTECPTA
                        AND tmp.mt <> 0
                        ORDER BY 1, 11, 6, 8, 9, 4 desc
                    ";

            // Pour les amortissements
            // si année de fin tout à 0
            // si année de debut => la partie au prorata temporis
            string sqlAmort = @"
                            WITH RECURSIVE nrows(lib, idcomposant, idamort, vncdepart, dtdebut, dtfin, dotation, vncfin, idlocation) AS ( 
                                SELECT 	'x',
                                            AMORT.IDCOMPOSANT,
                                            AMORT.IDAMORT,
                                        AMORT.MTAMORT,
                                        AMORT.DTDEBUT,
                                        DATE_FORMAT(AMORT.DTDEBUT,'%Y-12-31'),
                                        AMORT.MTAMORT*DATEDIFF(DATE_FORMAT(AMORT.DTDEBUT,'%Y-12-31'), AMORT.DTDEBUT)/360/AMORT.DUREEAMORT,
                                        AMORT.MTAMORT - AMORT.MTAMORT*DATEDIFF(DATE_FORMAT(AMORT.DTDEBUT,'%Y-12-31'), AMORT.DTDEBUT)/360/AMORT.DUREEAMORT,
                                        AMORT.IDLOCATION
                                FROM AMORT
                                UNION ALL
                                SELECT 	'y',
                                            AMORT.IDCOMPOSANT,
                                            nrows.idamort,
                                        vncfin,
                                        DATE_FORMAT(DATE_ADD(nrows.dtdebut,INTERVAL 1 YEAR),'%Y-01-01'), 
                                        DATE_FORMAT(DATE_ADD(nrows.dtdebut,INTERVAL 1 YEAR),'%Y-12-31'), 
                                        AMORT.MTAMORT/AMORT.DUREEAMORT,
                                        vncfin - AMORT.MTAMORT/AMORT.DUREEAMORT,
                                        AMORT.IDLOCATION
                                FROM AMORT, nrows
                                WHERE nrows.dtdebut<=DATE_ADD(AMORT.DTDEBUT, INTERVAL AMORT.DUREEAMORT-2 YEAR)
                                AND AMORT.IDAMORT = nrows.idamort
                                UNION ALL
                                SELECT 	'z',
                                            AMORT.IDCOMPOSANT,
                                            nrows.idamort,
                                        vncfin,
                                        DATE_FORMAT(DATE_ADD(AMORT.DTDEBUT, INTERVAL AMORT.DUREEAMORT YEAR),'%Y-01-01'),
                                        DATE_ADD(AMORT.DTDEBUT, INTERVAL AMORT.DUREEAMORT YEAR),
                                        vncfin,
                                        0,
                                        AMORT.IDLOCATION
                                FROM AMORT, nrows
                                WHERE nrows.dtdebut = DATE_FORMAT(DATE_ADD(AMORT.DTDEBUT, INTERVAL AMORT.DUREEAMORT-1 YEAR),'%Y-01-01') 
                                AND AMORT.IDAMORT = nrows.idamort
                            )
                            SELECT STR_TO_DATE(CONCAT(@annee, '-12-31'), '%Y-%m-%d') dtecriture, CPTECPTA.NUCPTE, CPTECPTA.LIBELLE libellecptecpta, RGLCPTA.SENS, ROUND(dotation, 2) + 0E0 mtecriture
                            FROM CPTECPTA, RGLCPTA, nrows 
                            WHERE year(nrows.dtdebut) = @annee
                            AND RGLCPTA.IDTYPPAIEMENT = 47
                            AND RGLCPTA.IDTYPPAIEMENTDETAIL = 47
                            AND RGLCPTA.IDCPTECPTA = CPTECPTA.IDCPTECPTA
                            AND RGLCPTA.IDLOCATION = nrows.idlocation 
                            AND nrows.idlocation = @idLocation
                            ORDER BY RGLCPTA.IDLOCATION, nrows.idcomposant, RGLCPTA.SENS desc
                    ";
            // The seq values joined inside innerSql come from the table named by
            // getSequenceTableName for the bounds 2016 and 2080, so the seq = @annee tests can
            // only match years that table contains.
            sql = sql.Replace("??table_sequence??", myDbT.getSequenceTableName(2016, 2080));
            sqlAmort = sqlAmort.Replace("??table_sequence??", myDbT.getSequenceTableName(2016, 2080));
            // @annee feeds the seq filters and the YEAR() tests inside innerSql. @idLocation is
            // also tested on tmp.idlocation in the outer query, which restricts the step 1 rows
            // whose own select has no location test.
            myDbT.addParameter("@idLocation", idLocation);
            myDbT.addParameter("@annee", annee);
            var res = myDbT.getList<GrandLivreDto>(sql);
            // sqlAmort also refers to @idLocation and @annee, so both are registered again before
            // its getList call.
            myDbT.addParameter("@idLocation", idLocation);
            myDbT.addParameter("@annee", annee);
            // sqlAmort's recursive nrows gives one row per AMORT per year. For MTAMORT 36000,
            // DUREEAMORT 10 and 183 days from DTDEBUT to year end, the first-year dotation is
            // 36000*183/360/10 = 1830, leaving vncfin 34170. The following years take 3600 each
            // while the previous row started no later than DTDEBUT plus DUREEAMORT-2 years, and
            // the 'z' row carries the remaining vncfin as its dotation. The outer select keeps the
            // rows of @annee, books them with the type 47 rules dated 31 December, and rounds to 2
            // decimals; adding 0E0 makes the value floating-point.
            return res.Concat(myDbT.getList<GrandLivreDto>(sqlAmort)).ToList();
        }

        /// <summary>
        /// Sums innerSql rows per account after the same RGLCPTA join as the ledger. It gives debit
        /// and credit totals by SENS and solde = debit minus credit, so 1200 debit and 300 credit
        /// give 900. Rows with mt = 0 are not filtered here but add nothing to the sums.
        /// </summary>
        public List<BalanceCptaDto> getBalance(int idLocation, int annee)
        {
            string sql = @"
                        SELECT  CPTECPTA.IDCPTECPTA, CPTECPTA.NUCPTE, CPTECPTA.LIBELLE libellecptecpta, 
                                sum(if(RGLCPTA.SENS = 'D', tmp.mt, 0)) mtdebit, sum(if(RGLCPTA.SENS = 'C', tmp.mt, 0)) mtcredit, 
                                sum(if(RGLCPTA.SENS = 'D', tmp.mt, 0)) - sum(if(RGLCPTA.SENS = 'C', tmp.mt, 0)) solde
                        FROM CPTECPTA, RGLCPTA, (
                    " + String.Format(innerSql, annee) + @"   ) tmp
                        WHERE tmp.idtyppaiementorig = RGLCPTA.IDTYPPAIEMENT
                        AND RGLCPTA.IDLOCATION = tmp.idlocation
                        AND tmp.idlocation = @idLocation
                        AND tmp.idtyppaiement = RGLCPTA.IDTYPPAIEMENTDETAIL
                        AND tmp.cdengagement = RGLCPTA.CDENGAGEMENT
                        AND RGLCPTA.IDCPTECPTA = CPTECPTA.IDCPTECPTA
                        GROUP BY CPTECPTA.IDCPTECPTA, CPTECPTA.NUCPTE, CPTECPTA.LIBELLE
                        ORDER BY 1
                    ";
            myDbT.addParameter("@idLocation", idLocation);
            myDbT.addParameter("@annee", annee);
            // The placeholder is replaced at call time, so the @idLocation and @annee parameters
            // registered above cover every reference inside the embedded innerSql.
            return myDbT.getList<BalanceCptaDto>(sql.Replace("??table_sequence??", myDbT.getSequenceTableName(2016, 2080)));
        }
        /// <summary>
        /// Walks the rubric tree upward. Level 1 holds PARAMRUBRIQETATCPTA rows tied to an account
        /// (IDCPTECPTA not 0). Each recursive pass adds the rows whose IDRUBRIQUE2 points at a
        /// rubric already found, with level plus one, account 0 and that IDRUBRIQUE2, provided the
        /// rubric exists in RUBRIQUEETATCPTA. Labels come from RUBRIQUE. A cycle through
        /// IDRUBRIQUE2 keeps the recursion going until MySQL's recursion depth limit aborts the
        /// query with an error.
        /// </summary>
        public List<ParamRubriqEtatCptaDto> getOrderedParamRubriq(){
            var sql = @"
                        WITH RECURSIVE nrows(nuordre, idrubrique, idcptecpta, idrubrique2) AS (
                            SELECT 1, P.IDRUBRIQUE, IDCPTECPTA, 0
                            FROM PARAMRUBRIQETATCPTA P
                            WHERE IDCPTECPTA <> 0
                            UNION ALL 
                            SELECT nrows.nuordre + 1, P.IDRUBRIQUE, 0, P.IDRUBRIQUE2
                            FROM RUBRIQUEETATCPTA, PARAMRUBRIQETATCPTA P, nrows
                            WHERE P.IDRUBRIQUE2 = nrows.IDRUBRIQUE
                            AND RUBRIQUEETATCPTA.IDRUBRIQUE = P.IDRUBRIQUE
                        )
                        SELECT  nrows.idrubrique, idcptecpta, idrubrique2, RUBRIQUE.LIBELLE libellerubrique
                        FROM RUBRIQUE, nrows
                        WHERE nrows.idrubrique = RUBRIQUE.IDRUBRIQUE
                    ";
            return myDbT.getList<ParamRubriqEtatCptaDto>(sql);
        }

        /// <summary>
        /// Same upward walk, but it keeps the depth as cpt and adds IDETATCPTA and NUORDRE from
        /// RUBRIQUEETATCPTA. Rubric A tied to an account gets cpt 1, B with IDRUBRIQUE2 = A gets 2,
        /// and C pointing at B gets 3. DISTINCT merges rows identical in every column, so a rubric
        /// reached twice at the same depth through the same child appears once.
        /// </summary>
        public List<EtatCptaDto> getParamRubriq()
        {
            var sql = @"
                        WITH RECURSIVE nrows(cpt, idrubrique, idcptecpta, idrubrique2) AS (
                            SELECT 1, P.IDRUBRIQUE, IDCPTECPTA, 0
                            FROM PARAMRUBRIQETATCPTA P
                            WHERE IDCPTECPTA <> 0
                            UNION ALL 
                            SELECT cpt + 1, P.IDRUBRIQUE, 0, P.IDRUBRIQUE2
                            FROM PARAMRUBRIQETATCPTA P, nrows
                            WHERE P.IDRUBRIQUE2 = nrows.IDRUBRIQUE

                        )
                        SELECT DISTINCT cpt, nrows.idrubrique, idcptecpta, idrubrique2, RUBRIQUEETATCPTA.LIBELLE libellerubrique, RUBRIQUEETATCPTA.IDETATCPTA, RUBRIQUEETATCPTA.NUORDRE
                        FROM RUBRIQUEETATCPTA, nrows
                        WHERE nrows.idrubrique = RUBRIQUEETATCPTA.IDRUBRIQUE

                    ";
            return myDbT.getList<EtatCptaDto>(sql);
        }

        /// <summary>
        /// Totals each rubric of statement idetatcpta. The anchor takes actual PAIEMENT rows
        /// through RGLCPTA rules with CDENGAGEMENT 'N' and VIEW_ECHEANCIER rows through rules with
        /// 'O', keeps accounts linked to a rubric of that statement, and flags solde = debit minus
        /// credit per rubric and account with cdcumul 'N'. The recursive part gives each parent
        /// whose IDRUBRIQUE2 names a produced rubric COEFMULTI times that solde, flagged 'O' with
        /// nucpte 0; a child at 500 with COEFMULTI -1 adds -500. The final select sums per rubric,
        /// account and flag.
        /// </summary>
        public List<EtatCptaDto> getResultatBilan(int idetatcpta)
        {
            string sql = @" WITH RECURSIVE nrows(nuordre, idrubrique, libellerubrique, nucpte, solde, cdcumul) AS (
                               SELECT nuordre, idrubrique, libellerubrique, nucpte, SUM(IF(SENS='D', MTPAIEMENT, 0)) - SUM(IF(SENS='C', MTPAIEMENT, 0)) solde, 'N'
                               FROM (
                                   SELECT RUBRIQUEETATCPTA.NUORDRE,	RUBRIQUEETATCPTA.IDRUBRIQUE, RUBRIQUEETATCPTA.LIBELLE libellerubrique, TYPPAIEMENT.LIBELLE, CPTECPTA.NUCPTE nucpte, CPTECPTA.LIBELLE libellecptecpta, 
                                                PAIEMENT.DTPAIEMENT, PAIEMENT.MTPAIEMENT, RGLCPTA.SENS, RGLCPTA.IDRGLCPTA, CONCAT(PAIEMENT.DTPAIEMENT, '-', PAIEMENT.IDPAIEMENT)
                                   FROM ETATCPTA, RUBRIQUEETATCPTA, PARAMRUBRIQETATCPTA, LOCTYPPAIEMENT, TYPPAIEMENT, CPTECPTA, PAIEMENT, RGLCPTA
                                   WHERE 1 = 1
                                   AND PAIEMENT.IDTYPPAIEMENT = LOCTYPPAIEMENT.IDTYPPAIEMENT
                                   AND PAIEMENT.IDLOCATION = LOCTYPPAIEMENT.IDLOCATION
                                   AND LOCTYPPAIEMENT.IDTYPPAIEMENTORIG = RGLCPTA.IDTYPPAIEMENT
                                   AND RGLCPTA.IDTYPPAIEMENTDETAIL = PAIEMENT.IDTYPPAIEMENT
                                   AND RGLCPTA.IDTYPPAIEMENT = TYPPAIEMENT.IDTYPPAIEMENT
                                   AND RGLCPTA.IDCPTECPTA = CPTECPTA.IDCPTECPTA
                                   AND RGLCPTA.CDENGAGEMENT = 'N'
                                   AND RGLCPTA.IDCPTECPTA = PARAMRUBRIQETATCPTA.IDCPTECPTA
                                   AND PARAMRUBRIQETATCPTA.IDRUBRIQUE = RUBRIQUEETATCPTA.IDRUBRIQUE
                                   AND RUBRIQUEETATCPTA.IDETATCPTA = ETATCPTA.IDETATCPTA
                                   AND ETATCPTA.IDETATCPTA = @idetatcpta
                                   UNION ALL
                                   SELECT RUBRIQUEETATCPTA.NUORDRE,	RUBRIQUEETATCPTA.IDRUBRIQUE, RUBRIQUEETATCPTA.LIBELLE libellerubrique, V.libelletyppaiement, CPTECPTA.NUCPTE nucpte, CPTECPTA.LIBELLE libellecptecpta, 
                                                STR_TO_DATE(V.dt1, '%Y%m%d'), V.mtp, RGLCPTA.SENS sens, RGLCPTA.IDRGLCPTA, CONCAT(V.dt1, '-', V.IDTYPPAIEMENTORIG)
                                   FROM ETATCPTA, RUBRIQUEETATCPTA, PARAMRUBRIQETATCPTA, CPTECPTA, RGLCPTA, LOCTYPPAIEMENT, VIEW_ECHEANCIER V
                                   WHERE V.IDTYPPAIEMENTORIG = LOCTYPPAIEMENT.IDTYPPAIEMENTORIG
                                   AND V.IDLOCATION = LOCTYPPAIEMENT.IDLOCATION
                                   AND LOCTYPPAIEMENT.IDTYPPAIEMENT = RGLCPTA.IDTYPPAIEMENTDETAIL
                                   AND LOCTYPPAIEMENT.IDTYPPAIEMENTORIG = RGLCPTA.IDTYPPAIEMENT
                                   AND RGLCPTA.IDCPTECPTA = CPTECPTA.IDCPTECPTA
                                   AND RGLCPTA.CDENGAGEMENT = 'O'
                                   AND RGLCPTA.IDCPTECPTA = PARAMRUBRIQETATCPTA.IDCPTECPTA
                                   AND PARAMRUBRIQETATCPTA.IDRUBRIQUE = RUBRIQUEETATCPTA.IDRUBRIQUE
                                   AND RUBRIQUEETATCPTA.IDETATCPTA = ETATCPTA.IDETATCPTA
                                   AND ETATCPTA.IDETATCPTA = @idetatcpta
                               ) tmp
                               GROUP BY NUORDRE, nucpte, idrubrique, libellerubrique
                               UNION ALL
                               SELECT RUBRIQUEETATCPTA.NUORDRE, RUBRIQUEETATCPTA.IDRUBRIQUE, RUBRIQUEETATCPTA.LIBELLE, 0, PARAMRUBRIQETATCPTA.COEFMULTI*nrows.solde, 'O'
                               FROM RUBRIQUEETATCPTA, PARAMRUBRIQETATCPTA, nrows
                               WHERE PARAMRUBRIQETATCPTA.IDRUBRIQUE2 = nrows.IDRUBRIQUE
                               AND PARAMRUBRIQETATCPTA.IDRUBRIQUE = RUBRIQUEETATCPTA.IDRUBRIQUE
                               AND RUBRIQUEETATCPTA.IDETATCPTA = @idetatcpta
                           )
                           SELECT libellerubrique, sum(solde) montant, cdcumul
                           FROM nrows
                           GROUP BY nuordre, idrubrique, libellerubrique, nucpte, cdcumul 
                    ";
            // Only @idetatcpta is used by this query, both in the anchor selects and in the
            // recursive parent step.
            myDbT.addParameter("@idetatcpta", idetatcpta);
            return myDbT.getList<EtatCptaDto>(sql);
        }
        
        /// <summary>
        /// Returns the seq values from the year of the location's DTNOTAIRE up to the table's last
        /// value. If the location is missing or DTNOTAIRE is null, the comparison never holds and
        /// the list is empty.
        /// </summary>
        public List<int> getAvailableYears(int idLocation){
            List<int> res = new List<int>();
            // The table name is derived from the clock, so its upper bound is the current year
            // plus one. This method builds the name itself instead of calling
            // getSequenceTableName.
            string tableSeqName = "seq_1990_to_" + (System.DateTime.Now.Year + 1).ToString();
            string sql = @"
            SELECT  seq 
            FROM    LOCATION, ??tableSeq??
            WHERE   YEAR(LOCATION.DTNOTAIRE) <= seq
            AND     IDLOCATION = @idLocation
        ";
            sql = sql.Replace("??tableSeq??", tableSeqName);
            myDbT.addParameter("@idLocation", idLocation);
            // getScalarList yields strings here, and Convert.ToInt32 parses each one; a value that
            // is not an integer would throw FormatException.
            foreach (string y in myDbT.getScalarList(sql)){
                res.Add(System.Convert.ToInt32(y));
            }
            return res;
        }

    }
}
