/*
 * Computes chart data for one location entirely in SQL. It produces a breakdown of payment,
 * invoice and apport totals, a running monthly result, monthly cash flow, and a yearly cumulative
 * balance that includes loan repayments. Each method adds @idlocation to the MyDb passed to the
 * constructor and then reads rows; getVAN also swaps a placeholder for a year sequence table name.
 * Payment signs come from TYPPAIEMENT.COEFMULTI, while invoices, apport and loan instalments get a
 * -1 coefficient or a minus sign in the query itself.
 */
using Locations_api.Dtos.ReportingDtos;
using Locations_api.Shared;

namespace Locations_api.Repositories.ReportingRepositories
{
    [Repository]
    public class StatsRepository
    {
        private readonly MyDb<DepensesRecettesChartDto> myDb;

        public StatsRepository(MyDb<DepensesRecettesChartDto> myDb)
        {
            this.myDb = myDb;
        }


        /// <summary>
        /// The query has three unioned parts. The first gives one row per payment type with its
        /// summed non-fictive payments, label, color and COEFMULTI. The second gives one 'Factures
        /// divers' row with the FACTURE total, and the third one 'Apport' row with MTAPPORT; these
        /// last two carry COEFMULTI -1 and fixed colors. Because the invoice SUM has no GROUP BY,
        /// it yields a row even when there are no invoices, with a null amount.
        /// </summary>
        public List<DepensesRecettesChartDto> getDepensesRecettes(int idLocation)
        {
            String sql = " SELECT CAST(ROUND(SUM(MTPAIEMENT), 2) AS DECIMAL(8, 2)) mtpaiement, TYPPAIEMENT.LIBELLE typpaiement, TYPPAIEMENT.COLOR color, TYPPAIEMENT.COEFMULTI " +
                         " FROM TYPPAIEMENT, PAIEMENT " +
                         " WHERE TYPPAIEMENT.IDTYPPAIEMENT = PAIEMENT.IDTYPPAIEMENT " +
                         " AND PAIEMENT.IDLOCATION = @idlocation AND PAIEMENT.CDFICTIF <> 1 " +
                         " GROUP BY TYPPAIEMENT.LIBELLE, TYPPAIEMENT.COLOR, TYPPAIEMENT.COEFMULTI " +
                         " UNION ALL " +
                         " SELECT CAST(SUM(MTFACTURE) AS DECIMAL(8,2)), 'Factures divers', '#000000', -1 " +
                         " FROM FACTURE " +
                         " WHERE IDLOCATION = @idlocation " +
                         " UNION ALL " +
                         " SELECT CAST(MTAPPORT as DECIMAL(12, 2)), 'Apport', '#555555', -1 FROM LOCATION " +
                         " WHERE IDLOCATION = @idlocation";
            myDb.addParameter("@idlocation", idLocation);

            return myDb.getList<DepensesRecettesChartDto>(sql);
        }

        /// <summary>
        /// Returns one point per month (yyyymm) that has any payment or invoice date; DISTINCT
        /// collapses several dates in the same month into one point. The month list takes PAIEMENT
        /// dates without a CDFICTIF filter, while the amount counts only non-fictive payments
        /// weighted by COEFMULTI, minus invoices. Each montant is the running total of all months
        /// up to and including that month, rounded to whole units. For example, months with nets of
        /// +500 and -200 give 500 and then 300.
        /// </summary>
        public IEnumerable<HistoLinearChartDto> getResultat(int idlocation)
        {
            String sql = " select distinct DATE_FORMAT(DTPAIEMENT, '%Y%m') date, " +
                        "        ( select round(sum(mt), 0) " +
                        "           from ( SELECT SUM(MTPAIEMENT*COEFMULTI) mt, DATE_FORMAT(P.DTPAIEMENT, '%Y%m') dt " +
                        "                 FROM TYPPAIEMENT, PAIEMENT P " +
                        "                 WHERE TYPPAIEMENT.IDTYPPAIEMENT = P.IDTYPPAIEMENT " +
                        "                 AND P.IDLOCATION = @idlocation  " +
                        "                 AND P.CDFICTIF <> 1  " +
                        "                 GROUP BY DATE_FORMAT(P.DTPAIEMENT, '%Y%m') " +
                        "                 UNION ALL " +
                        "                 SELECT -SUM(MTFACTURE), DATE_FORMAT(FACTURE.DATE, '%Y%m') " +
                        "                 FROM FACTURE  " +
                        "                 WHERE IDLOCATION = @idlocation  " +
                        "                 GROUP BY DATE_FORMAT(FACTURE.DATE, '%Y%m') " +
                        "               ) mt " +
                        "          where mt.dt <= DATE_FORMAT(PAIEMENT.DTPAIEMENT, '%Y%m') " +
                        "        ) montant from ( SELECT PAIEMENT.DTPAIEMENT FROM PAIEMENT WHERE PAIEMENT.IDLOCATION = @idlocation " +
                        " UNION " +
                        " SELECT DATE FROM FACTURE WHERE IDLOCATION = @idlocation ) PAIEMENT " +
                        " ORDER BY 1";
            myDb.addParameter("@idlocation", idlocation);

            return myDb.getList<HistoLinearChartDto>(sql);
        }



        /// <summary>
        /// Sums COEFMULTI times amount for each calendar month of DTPAIEMENTREEL, labelled year,
        /// slash, then a zero-padded month, so month 3 shows as '03'. Unlike the other queries, it
        /// applies no CDFICTIF filter and ignores invoices.
        /// </summary>
        public IEnumerable<CashFlowDto> getCashFlow(int idlocation)
        {
            String sql = "\r\n" +
                "                        SELECT  SUM(TYPPAIEMENT.COEFMULTI * PAIEMENT.MTPAIEMENT) montant, \r\n" +
                "                                CONCAT(YEAR(PAIEMENT.DTPAIEMENTREEL), '/', LPAD(MONTH(PAIEMENT.DTPAIEMENTREEL), 2, '0')) date\r\n" +
                "                        FROM    TYPPAIEMENT, PAIEMENT\r\n" +
                "                        WHERE   PAIEMENT.IDLOCATION = @idlocation\r\n" +
                "                        AND     PAIEMENT.IDTYPPAIEMENT = TYPPAIEMENT.IDTYPPAIEMENT\r\n" +
                "                        GROUP BY CONCAT(YEAR(PAIEMENT.DTPAIEMENTREEL), '/', LPAD(MONTH(PAIEMENT.DTPAIEMENTREEL), 2, '0'))\r\n" +
                "                        ORDER BY PAIEMENT.DTPAIEMENTREEL \r\n" +
                "                    " +
                "";
            myDb.addParameter("@idlocation", idlocation);

            return myDb.getList<CashFlowDto>(sql);
        }

        /// <summary>
        /// Returns one point per year, built as the sum of five unioned parts. Apart from the
        /// projected equity part, every part is cumulative up to that year. Those parts are
        /// non-fictive payments weighted by COEFMULTI, minus invoices, scheduled MTPAIEMENT amounts
        /// whose built dates fall in any year up to it, and minus loan instalments. For
        /// instalments, each month from the DTPREMECH month through the month DUREE months later
        /// counts once. For example, 100000 at TXEMPRUNT 12 over 120 months is about 1434.71 a
        /// month, so a TXREPART of 50 removes about 717.36 for each counted month.
        /// </summary>
        public IEnumerable<HistoLinearChartDto> getVAN(int idlocation, int startDate, int endDate)
        {
            // The first part covers each year from the DTNOTAIRE year to 50 years past now. Its
            // value is minus apport, plus PXVTEESTIME, minus the TXREPART share of the loan's
            // remaining capital at 31 December. With r = TXEMPRUNT/1200 and annuity =
            // M*r/(1-(1+r)^-DUREE), the remaining capital is annuity*(1-(1+r)^-k)/r, where k is
            // the months left, floored at 0. Once k reaches 0 the loan term disappears, so apport
            // 20000 and a sale estimate of 150000 give 130000. IFNULL turns a null loan term into
            // 0, but the inner joins still require a LOCEMPRUNT row.
            String sql = " SELECT SUM(montant) montant, date " +
                        "                        FROM ( " +
                        "                            SELECT " +
                        "                                CAST( -LOCATION.MTAPPORT +LOCATION.PXVTEESTIME -IFNULL(LOCEMPRUNT.TXREPART/100*((EMPRUNT.MTEMPRUNT*EMPRUNT.TXEMPRUNT/1200)/(1-POWER(1+EMPRUNT.TXEMPRUNT/1200, -EMPRUNT.DUREE))*(1-POWER((1+EMPRUNT.TXEMPRUNT/1200), -(GREATEST(EMPRUNT.DUREE-TIMESTAMPDIFF(MONTH, EMPRUNT.DTPREMECH, STR_TO_DATE(CONCAT(seq, '1231'), '%Y%m%d')), 0) )))/(EMPRUNT.TXEMPRUNT/1200)), 0) AS DECIMAL(8, 2)) montant,  CAST(seq as CHAR) date" +
                        "                            FROM  EMPRUNT, LOCEMPRUNT, LOCATION, @table_sequence " +
                        "                            WHERE  LOCATION.IDLOCATION = @idlocation " +
                        "                            AND    LOCATION.IDLOCATION = LOCEMPRUNT.IDLOCATION " +
                        "                            AND    LOCEMPRUNT.IDEMPRUNT = EMPRUNT.IDEMPRUNT " +
                        "                            AND    seq BETWEEN YEAR(LOCATION.DTNOTAIRE) AND YEAR(NOW()) + 50" +
                        "                            UNION ALL " +
                        "                            SELECT SUM(PAIEMENT.MTPAIEMENT*TYPPAIEMENT.COEFMULTI), seq " +
                        "                            FROM   @table_sequence, TYPPAIEMENT, PAIEMENT " +
                        "                            WHERE  PAIEMENT.IDLOCATION = @idlocation " +
                        "                            AND    PAIEMENT.CDFICTIF <> 1 " +
                        "                            AND    PAIEMENT.IDTYPPAIEMENT = TYPPAIEMENT.IDTYPPAIEMENT " +
                        "                            AND    YEAR(PAIEMENT.DTPAIEMENT) <= seq " +
                        "                            GROUP BY seq " +
                        "                            UNION ALL " +
                        "                            SELECT -SUM(FACTURE.MTFACTURE), seq " +
                        "                            FROM   @table_sequence, FACTURE " +
                        "                            WHERE  FACTURE.IDLOCATION = @idlocation " +
                        "                            AND    YEAR(FACTURE.DATE) <= seq " +
                        "                            GROUP BY seq" +
                        "                            UNION ALL " +
                        "                            SELECT SUM(MTPAIEMENT.MTPAIEMENT*TYPPAIEMENT.COEFMULTI), A.seq " +
                        "                            FROM   @table_sequence A, @table_sequence B, TYPPAIEMENT, MTPAIEMENT, PCITE, LOCTYPPAIEMENT " +
                        "                            WHERE  LOCTYPPAIEMENT.IDLOCATION = @idlocation " +
                        "                            AND    LOCTYPPAIEMENT.IDTYPPAIEMENT = TYPPAIEMENT.IDTYPPAIEMENT " +
                        "                            AND    MTPAIEMENT.IDLOCATION = @idlocation " +
                        "                            AND    MTPAIEMENT.IDTYPPAIEMENT = TYPPAIEMENT.IDTYPPAIEMENT " +
                        "                            AND    MTPAIEMENT.PCITE         = PCITE.IDPCITE " +
                        "                            AND    MTPAIEMENT.MTPAIEMENT     <> 0 " +
                        "                            AND    STR_TO_DATE(concat(LPAD(JOURECH, 2, '0'), '/', PCITE.LIBELLE, '/', B.seq), '%d/%m/%Y') between MTPAIEMENT.DTDEBUT and IFNULL(MTPAIEMENT.DTFIN, '9999-12-31') " +
                        "                            AND    B.seq <= A.seq " +
                        "                            GROUP BY A.seq " +
                        "                            UNION ALL " +
                        "                            SELECT CAST((-sum((LOCEMPRUNT.TXREPART/100*EMPRUNT.MTEMPRUNT*EMPRUNT.TXEMPRUNT/1200)/(1-POWER(1+EMPRUNT.TXEMPRUNT/1200, -EMPRUNT.DUREE)))) as DECIMAL(8,2)), A.seq  " +
                        "                            FROM @table_sequence A, @table_sequence B, MOIS, EMPRUNT, LOCEMPRUNT, LOCATION " +
                        "                            WHERE LOCATION.IDLOCATION = @idlocation " +
                        "                            AND LOCATION.IDLOCATION = LOCEMPRUNT.IDLOCATION " +
                        "                            AND LOCEMPRUNT.IDEMPRUNT = EMPRUNT.IDEMPRUNT " +
                        "                            AND B.seq*100+MOIS.IDMOIS BETWEEN DATE_FORMAT(EMPRUNT.DTPREMECH, '%Y%m') AND DATE_FORMAT(DATE_ADD(EMPRUNT.DTPREMECH, INTERVAL EMPRUNT.DUREE MONTH), '%Y%m') " +
                        "                            AND B.seq <= A.seq " +
                        "                            GROUP BY A.seq " +
                        "                        ) tmp " +
                        "                        GROUP BY date" +
                        "                    ";

            myDb.addParameter("@idlocation", idlocation);

            // Unlike @idlocation, @table_sequence is substituted into the SQL text with the table
            // name getSequenceTableName returns for 2016 to 2080, because it appears in FROM
            // clauses as a table.
            return myDb.getList<HistoLinearChartDto>(sql.Replace("@table_sequence", myDb.getSequenceTableName(2016, 2080)));
        }



    }
}
