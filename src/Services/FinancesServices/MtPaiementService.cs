/*
 * Exposes payment amounts, payment types and the Pcite list for a rental by passing each call to
 * MtPaiementRepository. It saves or deletes single amounts the same way.
 */
using Locations_api.Models.Finances;
using Locations_api.Repositories.FinancesRepositories;
using Locations_api.Shared;

namespace Locations_api.Services.FinancesServices
{
    [Locations_api.Shared.Service]
    public class MtPaiementService
    {
        private readonly MtPaiementRepository mtPaiementRepository;

        public MtPaiementService(MtPaiementRepository mtPaiementRepository)
        {
            this.mtPaiementRepository = mtPaiementRepository;
        }

        public List<MtPaiement> getList(int idlocation)
        {
            return this.mtPaiementRepository.getList(idlocation);
        }
        public List<TypPaiement> getListTypPaiement(int idlocation)
        {
            return this.mtPaiementRepository.getListTypPaiement(idlocation);

        }
        public IEnumerable<Pcite> getListPcite()
        {
            return this.mtPaiementRepository.getListPcite();
        }

        /// <summary>
        /// Unlike getList(idlocation), this builds a filter object carrying both the rental and the
        /// payment type. It then calls the repository's filter-based getList overload.
        /// </summary>
        public List<MtPaiement> getListMtPaiement(int idlocation, int idtyppaiement)
        {
            MtPaiement filter= new MtPaiement() { idlocation = idlocation, idtyppaiement = idtyppaiement };
            return this.mtPaiementRepository.getList(filter);
        }

        /// <summary>
        /// The saved entity comes back from the repository, so the caller receives whatever the
        /// save set on it, such as a new id.
        /// </summary>
        public MtPaiement saveMtPaiement(MtPaiement mtPaiement)
        {
            return this.mtPaiementRepository.saveWithSequenceOrUpdate(mtPaiement);
        }

        public void deleteMtPaiement(int idmtpaiement)
        {
            this.mtPaiementRepository.delete(idmtpaiement);
        }
   }
}
