/*
 * Returns a rental's payments as DTOs, read-only, by handing the id straight to
 * PaiementRepository.
 */
using Locations_api.Dtos.FinancesDtos;
using Locations_api.Repositories.FinancesRepositories;
using Locations_api.Shared;

namespace Locations_api.Services.FinancesServices
{
    [Locations_api.Shared.Service]
    public class PaiementService
    {
        
        private readonly PaiementRepository paiementRepository;

        public PaiementService(PaiementRepository paiementRepository)
        {
            this.paiementRepository = paiementRepository;

        }

        public IEnumerable<PaiementDto> GetListPaiementByIdLocation(int idLocation)
        {
            return paiementRepository.GetListPaiementByIdLocation(idLocation);
        }
    }
}
