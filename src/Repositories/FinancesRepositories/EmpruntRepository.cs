/*
 * Reads loans and computes their monthly repayment rows in SQL from amount, rate and term.
 * getEcheancier first fetches the level payment, the first-month principal and the first payment
 * date. It uses the date to pick the number table of years to join, then produces one row per
 * month. getMensualite builds the same columns for the current month only. Both feed the first
 * figures back into the last query as parameters, so the repayment math appears in several queries
 * that must stay in step.
 */
using Locations_api.Dtos.FinancesDtos;
using Locations_api.Models.Finances;
using Locations_api.Shared;

namespace Locations_api.Repositories.FinancesRepositories
{
    [Repository]
    public class EmpruntRepository : BaseRepository<Emprunt>
    {
        public List<EmpruntDto> getListEmprunt()
        {
            // Inner joins keep only loans whose account and bank both exist, adding the bank label
            // and the account short label.
            string sql = @"
                        SELECT EMPRUNT.*, BQ.LIBELLE libellebanque, CPTEBANQUE.LIBELLEMNEMO libellecptebq
                        FROM BQ, CPTEBANQUE, EMPRUNT
                        WHERE EMPRUNT.IDCPTEBQ = CPTEBANQUE.IDCPTEBQ
                        AND CPTEBANQUE.IDBQ = BQ.IDBQ
                    ";

            return myDbT.getList<EmpruntDto>(sql);
        }

        public List<Mensualite> getEcheancier(int idEmprunt)
        {
            // With r = TXEMPRUNT/1200, n = DUREE and M = MTEMPRUNT, mtecheance is M·r/(1−(1+r)^−n)
            // rounded to 2 places and mtpremecheance is M·r/((1+r)^n−1). Example: M 100000,
            // TXEMPRUNT 1.2, n 240 gives r 0.001, mtecheance 468.87 and mtpremecheance 368.87.
            // REPLACE turns any decimal comma into a dot so the text can be cast back later.
            string sql = @" 
                            SELECT 
                                REPLACE((EMPRUNT.MTEMPRUNT*EMPRUNT.TXEMPRUNT/1200)/(POWER(1+EMPRUNT.TXEMPRUNT/1200, EMPRUNT.DUREE)-1), ',' ,'.') mtpremecheance,
                                REPLACE(round((EMPRUNT.MTEMPRUNT*EMPRUNT.TXEMPRUNT/1200)/(1-POWER(1+EMPRUNT.TXEMPRUNT/1200, -EMPRUNT.DUREE)), 2), ',', '.') mtecheance,
                                DTPREMECH, DUREE
                            FROM EMPRUNT 
                            WHERE IDEMPRUNT = @idemprunt
                        ";

            var calculateurEcheance = new MyDb<CalculEcheanceDto>();

            calculateurEcheance.addParameter("@idemprunt", idEmprunt);
            var calculEcheance = calculateurEcheance.getObject<CalculEcheanceDto>(sql);

            // The last year needed comes from the first payment date plus the full term: a first
            // payment in year Y with 240 months gives Y+20, which covers the last payment DUREE−1
            // months after the first.
            int anneeFin = calculEcheance.dtpremech.AddMonths(calculEcheance.duree).Year;
            
            string sequence = "seq_" + calculEcheance.dtpremech.Year + "_to_" + anneeFin;

            // Years from that table, crossed with months 1 to 12, give every candidate date on the
            // first payment's day of month, and the WHERE keeps the DUREE dates from DTPREMECH to
            // DUREE−1 months later. For the k-th month, kamorti = prem·(1+r)^(k−1) and interets =
            // ech − kamorti, so in the example month 1 gives 368.87 and 100.00. assurance is the
            // capital still owed before that payment times TXASS/1200.
            sql = @" 
                    SELECT CAST(POWER(1+EMPRUNT.TXEMPRUNT/1200, 1+TIMESTAMPDIFF(MONTH, EMPRUNT.DTPREMECH, STR_TO_DATE(CONCAT(DAY(EMPRUNT.DTPREMECH), ',', MOIS.seq, ',', ANNEE.seq), '%d,%m,%Y'))-1)*@prem AS DECIMAL(8,2)) kamorti, 
                            CAST(-POWER(1+EMPRUNT.TXEMPRUNT/1200, 1+TIMESTAMPDIFF(MONTH, EMPRUNT.DTPREMECH, STR_TO_DATE(CONCAT(DAY(EMPRUNT.DTPREMECH), ',', MOIS.seq, ',', ANNEE.seq), '%d,%m,%Y'))-1)*@prem AS DECIMAL(8,2)) + CAST(@ech AS DECIMAL(8,2)) interets, 
                            STR_TO_DATE(CONCAT(DAY(EMPRUNT.DTPREMECH), ',', MOIS.seq, ',', ANNEE.seq), '%d,%m,%Y') dtech, 
                            CAST(((MTEMPRUNT*TXEMPRUNT/1200)/(1-POWER(1+TXEMPRUNT/1200, -DUREE))*(1-POWER((1+TXEMPRUNT/1200), -(DUREE-TIMESTAMPDIFF(MONTH, DTPREMECH, STR_TO_DATE(CONCAT(DAY(EMPRUNT.DTPREMECH), ',', MOIS.seq, ',', ANNEE.seq), '%d,%m,%Y')))))/(TXEMPRUNT/1200))*(TXASS/1200) AS DECIMAL(8,2)) assurance 
                    FROM   ??sequence?? ANNEE, seq_1_to_12 MOIS, EMPRUNT
            	    WHERE  STR_TO_DATE(CONCAT(DAY(EMPRUNT.DTPREMECH), ',', MOIS.seq, ',', ANNEE.seq), '%d,%m,%Y') BETWEEN EMPRUNT.DTPREMECH AND DATE_ADD(EMPRUNT.DTPREMECH, INTERVAL EMPRUNT.DUREE-1 MONTH) 
                    AND    EMPRUNT.IDEMPRUNT = @idemprunt
            ";

            // Passing the rounded payment and the first-month principal makes each row derive from
            // the same figures as the first query.
            myDbT.addParameter("@ech", calculEcheance.mtecheance);
            myDbT.addParameter("@prem", calculEcheance.mtpremecheance);
            myDbT.addParameter("@idemprunt", idEmprunt);

            // The sequence name is spliced in as text because a table name cannot be a query
            // parameter.
            return myDbT.getList<Mensualite>(sql.Replace("??sequence??", sequence));
        }

        public Mensualite getMensualite(int idEmprunt)
        {
            string sql = @" 
                        SELECT REPLACE((EMPRUNT.MTEMPRUNT*EMPRUNT.TXEMPRUNT/1200)/(POWER(1+EMPRUNT.TXEMPRUNT/1200, EMPRUNT.DUREE)-1), ',' ,'.')
                        FROM EMPRUNT
                        WHERE IDEMPRUNT = @idemprunt 
                    ";

            myDbT.addParameter("@idemprunt", idEmprunt);

            String prem = myDbT.getScalar(sql);

            sql = @" 
                        SELECT REPLACE(round((EMPRUNT.MTEMPRUNT*EMPRUNT.TXEMPRUNT/1200)/(1-POWER(1+EMPRUNT.TXEMPRUNT/1200, -EMPRUNT.DUREE)), 2), ',', '.') 
                        FROM EMPRUNT 
                        WHERE IDEMPRUNT = @idemprunt 
                    ";

            // The identifier is added again, as every query in this class gets its own parameters.
            myDbT.addParameter("@idemprunt", idEmprunt);

            String ech = myDbT.getScalar(sql);

            // Same columns as one getEcheancier row, but the date uses the current month and year
            // on the first payment's day. The WHERE yields a row only while that date lies within
            // the loan's term.
            sql = @"
                        SELECT  CAST(POWER(1+EMPRUNT.TXEMPRUNT/1200, 1+TIMESTAMPDIFF(MONTH, EMPRUNT.DTPREMECH, STR_TO_DATE(CONCAT(DAY(EMPRUNT.DTPREMECH), ',', MONTH(NOW()), ',', YEAR(NOW())), '%d,%m,%Y'))-1)*@prem AS DECIMAL(8,2)) kamorti, 
                                CAST(-POWER(1+EMPRUNT.TXEMPRUNT/1200, 1+TIMESTAMPDIFF(MONTH, EMPRUNT.DTPREMECH, STR_TO_DATE(CONCAT(DAY(EMPRUNT.DTPREMECH), ',', MONTH(NOW()), ',', YEAR(NOW())), '%d,%m,%Y'))-1)*@prem AS DECIMAL(8,2)) + CAST(@ech AS DECIMAL(8,2)) interets, 
                                STR_TO_DATE(CONCAT(DAY(EMPRUNT.DTPREMECH), ',', MONTH(NOW()), ',', YEAR(NOW())), '%d,%m,%Y') dtech, 
                                CAST(((MTEMPRUNT*TXEMPRUNT/1200)/(1-POWER(1+TXEMPRUNT/1200, -DUREE))*(1-POWER((1+TXEMPRUNT/1200), -(DUREE-TIMESTAMPDIFF(MONTH, DTPREMECH, STR_TO_DATE(CONCAT(DAY(EMPRUNT.DTPREMECH), ',', MONTH(NOW()), ',', YEAR(NOW())), '%d,%m,%Y')))))/(TXEMPRUNT/1200))*(TXASS/1200) AS DECIMAL(8,2)) assurance 
                        FROM   EMPRUNT
            	        WHERE  STR_TO_DATE(CONCAT(DAY(EMPRUNT.DTPREMECH), ',', MONTH(NOW()), ',', YEAR(NOW())), '%d,%m,%Y') BETWEEN EMPRUNT.DTPREMECH AND DATE_ADD(EMPRUNT.DTPREMECH, INTERVAL EMPRUNT.DUREE-1 MONTH) 
                        AND    EMPRUNT.IDEMPRUNT = @idemprunt
                    ";

            myDbT.addParameter("@ech", ech);
            myDbT.addParameter("@prem", prem);
            myDbT.addParameter("@idemprunt", idEmprunt);

            return myDbT.getObject<Mensualite>(sql);
        }
    }
}
