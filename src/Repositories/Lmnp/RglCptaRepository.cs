/*
 * Reads accounting rules per location and builds an account balance. The two getList overloads run
 * on the inherited myDbT, while getBalance uses the injected myDb. A rule links a location and a
 * parent payment type to an account, a side D or C, and in getBalance a detail type and an
 * engagement flag.
 */
using Locations_api.Dtos.LmnpDtos;
using Locations_api.Models.Finances;
using Locations_api.Shared;

namespace Locations_api.Repositories.Lmnp
{
    [Repository]
    public class RglCptaRepository : BaseRepository<RglCpta>
    {
        /// <summary>
        /// Injected instance used only by getBalance.
        /// </summary>
        private readonly MyDb<RglCpta> myDb;

        public RglCptaRepository(MyDb<RglCpta> myDb)
        {
            this.myDb = myDb;
        }

        public List<RglCptaDto> getList(int idLocation)
        {
            // The inner joins keep only rules whose account and payment type both exist, adding
            // their labels.
            string sql = @" 
                        SELECT RGLCPTA.*, CPTECPTA.LIBELLE libellecptecpta, TYPPAIEMENT.LIBELLE libelletyppaiement 
                        FROM TYPPAIEMENT, CPTECPTA, RGLCPTA 
                        WHERE CPTECPTA.IDCPTECPTA = RGLCPTA.IDCPTECPTA 
                        AND RGLCPTA.IDLOCATION = @idLocation
                        AND RGLCPTA.IDTYPPAIEMENT = TYPPAIEMENT.IDTYPPAIEMENT
                    ";

            myDbT.addParameter("@idlocation", idLocation);

            return myDbT.getList<RglCptaDto>(sql);
        }

        public List<RglCptaDto> getList(int idLocation, int idTypPaiement)
        {
            // Same as the other overload, narrowed to one payment type.
            string sql = @" 
                        SELECT RGLCPTA.*, CPTECPTA.LIBELLE libellecptecpta, TYPPAIEMENT.LIBELLE libelletyppaiement 
                        FROM TYPPAIEMENT, CPTECPTA, RGLCPTA 
                        WHERE CPTECPTA.IDCPTECPTA = RGLCPTA.IDCPTECPTA 
                        AND RGLCPTA.IDLOCATION = @idLocation
                        AND RGLCPTA.IDTYPPAIEMENT = @idtyppaiement 
                        AND RGLCPTA.IDTYPPAIEMENT = TYPPAIEMENT.IDTYPPAIEMENT
                    ";

            myDbT.addParameter("@idtyppaiement", idTypPaiement);
            myDbT.addParameter("@idlocation", idLocation);

            return myDbT.getList<RglCptaDto>(sql);
        }

        public List<BalanceCptaDto> getBalance()
        {
            // Sums per account over two sources. The first comes from recorded payments whose
            // detail type matches a rule with CDENGAGEMENT 'N', its parent type being the rule's
            // type. The second comes from VIEW_ECHEANCIER entries for rules with CDENGAGEMENT 'O',
            // whose dt1 text in year-month-day form is parsed to a date. UNION ALL keeps rows with
            // equal values. SENS decides the column, and solde is debit minus credit; for example,
            // D 500 and C 120 give mtdebit 500, mtcredit 120 and solde 380.
            string sql = @" 
                        SELECT nucpte, libellecptecpta, SUM(IF(SENS='D', MTPAIEMENT, 0)) mtdebit, SUM(IF(SENS='C', MTPAIEMENT, 0)) mtcredit, SUM(IF(SENS='D', MTPAIEMENT, 0)) - SUM(IF(SENS='C', MTPAIEMENT, 0)) solde
                        FROM (
                        SELECT TYPPAIEMENT.LIBELLE, CPTECPTA.NUCPTE nucpte, CPTECPTA.LIBELLE libellecptecpta, PAIEMENT.DTPAIEMENT, PAIEMENT.MTPAIEMENT, RGLCPTA.SENS, RGLCPTA.IDRGLCPTA, CONCAT(PAIEMENT.DTPAIEMENT, '-', PAIEMENT.IDPAIEMENT)
                        FROM LOCTYPPAIEMENT, TYPPAIEMENT, CPTECPTA, PAIEMENT, RGLCPTA
                        WHERE PAIEMENT.IDLOCATION = RGLCPTA.IDLOCATION
                        AND PAIEMENT.IDTYPPAIEMENT = LOCTYPPAIEMENT.IDTYPPAIEMENT
                        AND PAIEMENT.IDLOCATION = LOCTYPPAIEMENT.IDLOCATION
                        AND LOCTYPPAIEMENT.IDTYPPAIEMENTORIG = RGLCPTA.IDTYPPAIEMENT
                        AND RGLCPTA.IDTYPPAIEMENTDETAIL = PAIEMENT.IDTYPPAIEMENT
                        AND RGLCPTA.IDTYPPAIEMENT = TYPPAIEMENT.IDTYPPAIEMENT
                        AND RGLCPTA.IDCPTECPTA = CPTECPTA.IDCPTECPTA
                        AND RGLCPTA.CDENGAGEMENT = 'N'
                        UNION ALL
                        SELECT V.libelletyppaiement, CPTECPTA.NUCPTE nucpte, CPTECPTA.LIBELLE libellecptecpta, STR_TO_DATE(V.dt1, '%Y%m%d'), V.mtp, RGLCPTA.SENS sens, RGLCPTA.IDRGLCPTA, CONCAT(V.dt1, '-', V.IDTYPPAIEMENTORIG)
                        FROM CPTECPTA, RGLCPTA, LOCTYPPAIEMENT, VIEW_ECHEANCIER V
                        WHERE V.IDTYPPAIEMENTORIG = LOCTYPPAIEMENT.IDTYPPAIEMENTORIG
                        AND V.IDLOCATION = LOCTYPPAIEMENT.IDLOCATION
                        AND V.IDLOCATION = RGLCPTA.IDLOCATION
                        AND LOCTYPPAIEMENT.IDTYPPAIEMENT = RGLCPTA.IDTYPPAIEMENTDETAIL
                        AND LOCTYPPAIEMENT.IDTYPPAIEMENTORIG = RGLCPTA.IDTYPPAIEMENT
                        AND RGLCPTA.CDENGAGEMENT = 'O'
                        AND RGLCPTA.IDCPTECPTA = CPTECPTA.IDCPTECPTA
                        ) tmp
                        GROUP BY libellecptecpta, nucpte 
                     ";

            return myDb.getList<BalanceCptaDto>(sql);
        }
    }
}
