/*
 * Reads payment amounts for a location, joined to their detail and parent payment types, plus the
 * PCITE reference list. The link table maps each detail type to its parent.
 */
using Locations_api.Models.Finances;
using Locations_api.Shared;

namespace Locations_api.Repositories.FinancesRepositories
{
    [Repository]
    public class MtPaiementRepository : BaseRepository<MtPaiement>
    {
        public List<MtPaiement> getList(int idlocation)
        {
            // TYPPAIEMENT is joined twice: once for the amount's detail type and once, as TYPORIG,
            // for its parent type through the link table. Amounts whose type has no link row for
            // the location are dropped. Ordering by start date inside each type puts a type's
            // successive amounts in sequence.
            string sql = " SELECT TYPPAIEMENT.IDTYPPAIEMENT, MTPAIEMENT.IDLOCATION, TYPPAIEMENT.LIBELLE typpaiement, "
                        + " TYPORIG.IDTYPPAIEMENT idtyppaiementorig, TYPORIG.LIBELLE typpaiementorig, DTDEBUT, "
                        + " DTFIN, JOURECH, PCITE, MTPAIEMENT mt, IDLOCATAIRE "

                        + " FROM TYPPAIEMENT TYPORIG, LOCTYPPAIEMENT, TYPPAIEMENT, MTPAIEMENT "

                        + " WHERE TYPPAIEMENT.IDTYPPAIEMENT = MTPAIEMENT.IDTYPPAIEMENT "
                        + " AND MTPAIEMENT.IDLOCATION = @idlocation "
                        + " AND MTPAIEMENT.IDLOCATION = LOCTYPPAIEMENT.IDLOCATION "
                        + " AND MTPAIEMENT.IDTYPPAIEMENT = LOCTYPPAIEMENT.IDTYPPAIEMENT "
                        + " AND LOCTYPPAIEMENT.IDTYPPAIEMENTORIG = TYPORIG.IDTYPPAIEMENT "

                        + " ORDER BY IDLOCATION, IDTYPPAIEMENT, DTDEBUT ";

            myDbT.addParameter("@idlocation", idlocation);

            return myDbT.getList<MtPaiement>(sql);
        }

        public List<TypPaiement> getListTypPaiement(int idlocation)
        {
            // The parent id is aliased to idtyppaiement so it fills the same field a TypPaiement
            // normally uses. DISTINCT gives one row per parent.
            string sql = " SELECT DISTINCT LOCTYPPAIEMENT.IDTYPPAIEMENTORIG idtyppaiement, TYPPAIEMENT.LIBELLE "
                        + " FROM TYPPAIEMENT, LOCTYPPAIEMENT "
                        + " WHERE LOCTYPPAIEMENT.IDLOCATION = @idlocation "
                        + " AND LOCTYPPAIEMENT.IDTYPPAIEMENTORIG = TYPPAIEMENT.IDTYPPAIEMENT ";

            myDbT.addParameter("@idlocation", idlocation);

            return myDbT.getList<TypPaiement>(sql);
        }

        public List<MtPaiement> getListMtPaiement(int idlocation, int idtyppaiement)
        {
            // Collects amounts for every detail type under the given parent, in start-date order.
            string sql = " SELECT MTPAIEMENT.* "
                        + " FROM MTPAIEMENT, LOCTYPPAIEMENT "
                        + " WHERE LOCTYPPAIEMENT.IDLOCATION = @idlocation "
                        + " AND LOCTYPPAIEMENT.IDTYPPAIEMENTORIG = @idtyppaiement "
                        + " AND LOCTYPPAIEMENT.IDLOCATION = MTPAIEMENT.IDLOCATION "
                        + " AND LOCTYPPAIEMENT.IDTYPPAIEMENT = MTPAIEMENT.IDTYPPAIEMENT "
                        + " ORDER BY DTDEBUT ";

            myDbT.addParameter("@idlocation", idlocation);
            myDbT.addParameter("@idtyppaiement", idtyppaiement);

            return myDbT.getList<MtPaiement>(sql);
        }

        public IEnumerable<Pcite> getListPcite()
        {
            string sql = " SELECT * FROM PCITE ";

            return myDbT.getList<Pcite>(sql);
        }
    }
}
