/*
 * Serves LMNP depreciation data: a rental's depreciation entries and their schedule from
 * AmortRepository, and the component list from ComposantRepository. Depreciation records are saved
 * back through AmortRepository.
 */
using Locations_api.Dtos.LmnpDtos;
using Locations_api.Models.Finances;
using Locations_api.Repositories.Lmnp;
using Locations_api.Shared;

namespace Locations_api.Services.LmnpServices
{
    [Locations_api.Shared.Service]
    public class AmortService
    {
        private readonly Repositories.Lmnp.AmortRepository amortRepository;
        private readonly Repositories.Lmnp.ComposantRepository composantRepository;

        public AmortService(Repositories.Lmnp.AmortRepository amortRepository, Repositories.Lmnp.ComposantRepository composantRepository)
        {
            this.amortRepository = amortRepository;
            this.composantRepository = composantRepository;
        }

        public List<AmortissementDto> getListByIdLocation(int idLocation)
        {
            return amortRepository.getListAmortissement(idLocation);
        }

        /// <summary>
        /// The rental and depreciation ids both go to the repository, which builds the schedule
        /// rows.
        /// </summary>
        public List<TableauAmortissementDto> getTableauAmortissement(int idLocation,int idAmort)
        {
            return amortRepository.getTableauAmortissement(idLocation,idAmort);
        }

        /// <summary>
        /// A null filter is passed to the component repository's generic getList.
        /// </summary>
        public List<Composant> getListComposant()
        {
            return composantRepository.getList(null);

        }
        public Amort saveAmortissement (Amort amort)
        {
            return amortRepository.saveWithSequenceOrUpdate(amort);
        }

    }
}
