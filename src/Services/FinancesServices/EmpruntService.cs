/*
 * Manages loans and the rows that link each loan to rentals. Reads, saves and single deletes are
 * passed to EmpruntRepository or LocEmpruntRepository. Deleting a whole loan touches both
 * repositories in a fixed order.
 */
using Locations_api.Dtos.FinancesDtos;
using Locations_api.Models.Finances;
using Locations_api.Repositories.FinancesRepositories;
using Locations_api.Repositories.LocationRepositories;
using Locations_api.Shared;

namespace Locations_api.Services.FinancesServices
{
    [Locations_api.Shared.Service]
    public class EmpruntService
    {
        private readonly Repositories.FinancesRepositories.EmpruntRepository empruntRepository;
        private readonly LocEmpruntRepository locEmpruntRepository;

        public EmpruntService(Repositories.FinancesRepositories.EmpruntRepository empruntRepository, Repositories.FinancesRepositories.LocEmpruntRepository locEmpruntRepository)
        {
            this.empruntRepository= empruntRepository;
            this.locEmpruntRepository = locEmpruntRepository;
        }

        public List<EmpruntDto> getListEmprunt()
        {
            return empruntRepository.getListEmprunt();
        }

        public List<Mensualite> getEcheancier (int idEmprunt)
        {
            return empruntRepository.getEcheancier(idEmprunt);
        }

        public List<LocEmpruntDto> getLocations(int idEmprunt)
        {
            return locEmpruntRepository.getLocations(idEmprunt);
        }

        public Emprunt saveEmprunt(Emprunt emprunt)
        {
            return empruntRepository.saveWithSequenceOrUpdate(emprunt);
        }

        /// <summary>
        /// The link rows are deleted before the loan row. The LocEmprunt passed in has only
        /// idemprunt set, so it selects links by loan, not by link id.
        /// </summary>
        public void deleteEmprunt(int idEmprunt)
        {
            locEmpruntRepository.delete(new LocEmprunt { idemprunt= idEmprunt });
            empruntRepository.delete(idEmprunt);
        }

        /// <summary>
        /// Each entry gets its own repository call, in list order, with no transaction around the
        /// loop here. An empty list does nothing. If a later entry throws, the earlier ones are
        /// already saved.
        /// </summary>
        public void saveLocEmprunt(List<LocEmprunt> listLocEmprunt)
        {
            listLocEmprunt.ForEach(locemp =>
            {
                locEmpruntRepository.saveWithSequenceOrUpdate(locemp);
            });
        }

        public void deleteLocEmprunt(int idlocemprunt)
        {
            locEmpruntRepository.delete(idlocemprunt);
        }
    }
}
