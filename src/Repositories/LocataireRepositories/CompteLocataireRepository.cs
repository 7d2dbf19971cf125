/*
 * Builds a tenant account ledger for a location in one SQL statement. The statement unions rent
 * lines, real payments and negative adjustments from fictive payments, then regroups them into
 * CompteLocataire rows. Both filters treat 0 as no filter, so get(0) covers every location and
 * every tenant. The parameters are added on the inherited myDbT just before getList runs the
 * statement.
 */
using Locations_api.Dtos.LocataireDtos;
using Locations_api.Shared;

namespace Locations_api.Repositories.LocataireRepositories
{
    [Repository]
    public class CompteLocataireRepository : BaseRepository<CompteLocataire>
    {
        #region Constructor

        public CompteLocataireRepository()
        {
        }


        #endregion



        /// <summary>
        /// In the result, ordre 1 marks rent lines and ordre 2 marks payment lines. MTAPPEL is
        /// filled only by rent lines and MTREGLE only by payment lines. Real payments (CDFICTIF not
        /// 1) become ordre 2 rows labelled with the payer, with DT taken from DTPAIEMENTREEL and
        /// DTECH from DTPAIEMENT. Fictive payments (CDFICTIF = 1) with a nonzero IDPAIEMENTLOC
        /// become ordre 1 'Loyer' rows carrying minus their sum in MTAPPEL. ORDER BY 2, 4, 1 sorts
        /// by IDLOCATAIRE, then DTECH, then ordre, so on a shared date rent lines come before
        /// payments.
        /// </summary>
        public List<CompteLocataire> get(int idlocation, int idlocataire = 0)
        {
            // The first branch expands the rent schedule by crossing each year of seq_2016_to_2030
            // with each PCITE entry, using PCITE.LIBELLE as the month and JOURECH as the day. For
            // example, year 2020, LIBELLE '03' and JOURECH 5 give 2020-03-05 and look up QUITTANCE
            // period '202003'. A date counts only if it is not after now and lies between DTDEBUT
            // and DTFIN, where a null DTFIN means open-ended. Types listed under PARM 'AMORTEMP'
            // or 'INTERETEMP' are excluded, and the original type must equal PARM 'LOYER'.ENTIER.
            // This branch filters the location through GROUPELOCATION.IDLOCATIONGRP, while the
            // other branches use LOCATAIRE.IDLOCATION.
            String sql = " " +
                            "SELECT  ordre, IDLOCATAIRE, DT, DTECH, SUM(MTAPPEL) MTAPPEL, SUM(MTREGLE) MTREGLE, \r\n" +
                                    "NOMPRENOM, PAYEUR, idpaiementloc, IDQUITTANCE, IDDOC\r\n" +
                            "FROM ( \r\n" +
                                "SELECT  1 ordre, 'Loyer' PAYEUR, MTPAIEMENT.IDLOCATAIRE, " +
                                "        CAST(CONCAT(ANNEE.seq, '-', PCITE.LIBELLE, '-', LPAD(JOURECH, 2, '0')) AS DATE) DT, " +
                                "        CAST(CONCAT(ANNEE.seq, '-', PCITE.LIBELLE, '-', LPAD(JOURECH, 2, '0')) AS DATE) DTECH, " +
                                "        SUM(MTPAIEMENT.MTPAIEMENT) MTAPPEL, 0 MTREGLE, " +
                                "        CONCAT(LOCATAIRE.NOM, ' ', LOCATAIRE.PRENOM) NOMPRENOM, 0 idpaiementloc, " +
                                "        QUITTANCE.IDQUITTANCE, QUITTANCE.IDDOC " +
                                "FROM    (PARM PARMLOYER, PARM, seq_2016_to_2030 ANNEE, MTPAIEMENT, PCITE, LOCTYPPAIEMENT, GROUPELOCATION, LOCATAIRE) " +
                                "   LEFT OUTER JOIN QUITTANCE " +
                                "       ON QUITTANCE.IDLOCATAIRE = LOCATAIRE.IDLOCATAIRE " +
                                "       AND QUITTANCE.PERIODE =  CONCAT(ANNEE.seq, PCITE.LIBELLE) " +
                                "WHERE   GROUPELOCATION.IDLOCATIONGRP = LOCTYPPAIEMENT.IDLOCATION " +
                                "AND     (GROUPELOCATION.IDLOCATIONGRP = @idlocation OR @idlocation = 0) " +
                                "AND     LOCTYPPAIEMENT.IDLOCATION = MTPAIEMENT.IDLOCATION " +
                                "AND     LOCTYPPAIEMENT.IDTYPPAIEMENT NOT IN ( " +
                                "           SELECT ENTIER " +
                                "           FROM PARM " +
                                "           WHERE IDPARM IN ('AMORTEMP', 'INTERETEMP') " +
                                "       ) " +
                                "AND     LOCTYPPAIEMENT.IDTYPPAIEMENTORIG = PARMLOYER.ENTIER " +
                                "AND     PARMLOYER.IDPARM = 'LOYER' " +
                                "AND     MTPAIEMENT.IDTYPPAIEMENT = LOCTYPPAIEMENT.IDTYPPAIEMENT " +
                                "AND     MTPAIEMENT.PCITE = PCITE.IDPCITE " +
                                "AND     MTPAIEMENT.MTPAIEMENT <> 0 " +
                                "AND     PARM.IDPARM = 'MOISECHEANCIER' " +
                                "AND     STR_TO_DATE(concat(LPAD(JOURECH, 2, '0'), '/', PCITE.LIBELLE, '/', ANNEE.seq), '%d/%m/%Y') between MTPAIEMENT.DTDEBUT and IFNULL(MTPAIEMENT.DTFIN, '9999-12-31') " +
                                "AND     STR_TO_DATE(concat(LPAD(JOURECH, 2, '0'), '/', PCITE.LIBELLE, '/', ANNEE.seq), '%d/%m/%Y') <= NOW() " +
                                "AND     MTPAIEMENT.IDLOCATAIRE = LOCATAIRE.IDLOCATAIRE " +
                                "AND     ( LOCATAIRE.IDLOCATAIRE = @idlocataire OR 0 = @idlocataire ) " +
                                "GROUP   BY MTPAIEMENT.IDLOCATAIRE, CAST(CONCAT(ANNEE.seq, '-', PCITE.LIBELLE, '-', LPAD(JOURECH, 2, '0')) AS DATE), LOCATAIRE.NOM, LOCATAIRE.PRENOM, QUITTANCE.IDQUITTANCE, QUITTANCE.IDDOC\r\n" +
                                "UNION ALL \r\n" +
                                "SELECT  2, PAYEUR.LIBELLE, LOCATAIRE.IDLOCATAIRE, DTPAIEMENTREEL, DTPAIEMENT, 0, SUM(MTPAIEMENT), " +
                                        "CONCAT(LOCATAIRE.NOM, ' ', LOCATAIRE.PRENOM), PAIEMENT.IDPAIEMENTLOC, null, null " +
                                "FROM    PAYEUR, LOCATAIRE, PAIEMENT \r\n" +
                                "WHERE   (LOCATAIRE.IDLOCATION = @idlocation OR @idlocation = 0)" +
                                "AND     PAIEMENT.IDLOCATAIRE = LOCATAIRE.IDLOCATAIRE \r\n" +
                                "AND     PAIEMENT.CDFICTIF <> 1 \r\n" +
                                "AND     PAIEMENT.IDPAYEUR = PAYEUR.IDPAYEUR \r\n" +
                                "AND     ( PAIEMENT.IDLOCATAIRE = @idlocataire OR 0 = @idlocataire ) " +
                                "GROUP   BY PAYEUR.LIBELLE, LOCATAIRE.IDLOCATAIRE, DTPAIEMENTREEL, DTPAIEMENT, CONCAT(LOCATAIRE.NOM, ' ', LOCATAIRE.PRENOM), PAIEMENT.IDPAIEMENTLOC \r\n" +
                                "UNION ALL \r\n" +
                                "SELECT  1, 'Loyer', LOCATAIRE.IDLOCATAIRE, DTPAIEMENT, DTPAIEMENT, -SUM(MTPAIEMENT), 0, CONCAT(LOCATAIRE.NOM, ' ', LOCATAIRE.PRENOM), 0, null, null\r\n" +
                                "FROM    PAYEUR, LOCATAIRE, PAIEMENT \r\n" +
                                "WHERE   (LOCATAIRE.IDLOCATION = @idlocation OR @idlocation = 0) \r\n" +
                                "AND     PAIEMENT.IDLOCATAIRE = LOCATAIRE.IDLOCATAIRE \r\n" +
                                "AND     PAIEMENT.IDPAIEMENTLOC <> 0 \r\n" +
                                "AND     PAIEMENT.CDFICTIF = 1 \r\n" +
                                "AND     PAIEMENT.IDPAYEUR = PAYEUR.IDPAYEUR \r\n" +
                                "AND     ( PAIEMENT.IDLOCATAIRE = @idlocataire OR 0 = @idlocataire ) " +
                                "GROUP BY LOCATAIRE.IDLOCATAIRE, DTPAIEMENT, CONCAT(LOCATAIRE.NOM, ' ', LOCATAIRE.PRENOM) " +
                            ") tmp " +
                            "GROUP BY ordre, PAYEUR, IDLOCATAIRE, DT, DTECH, NOMPRENOM, idpaiementloc, IDQUITTANCE, IDDOC\r\n" +
                            "ORDER BY 2, 4, 1 \r\n" +
                        "";


            // Both values must be added before getList runs, and each placeholder is reused in all
            // three branches.
            myDbT.addParameter("@idlocation", idlocation);
            myDbT.addParameter("@idlocataire", idlocataire);

            return myDbT.getList<CompteLocataire>(sql);
        }
    }

}
