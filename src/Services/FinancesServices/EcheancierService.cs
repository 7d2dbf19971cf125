/*
 * Services the payment schedule by passing reads straight to PaiementRepository. Validating an
 * echeance chains two services: the repository records the validation first, then QuittanceService
 * builds the rent receipts that the validation makes due.
 */
using Locations_api.Dtos.FinancesDtos;
using Locations_api.Models.Finances;
using Locations_api.Repositories.FinancesRepositories;
using Locations_api.Services.LmnpServices.Helpers;
using Locations_api.Services.LocataireServices;
using Locations_api.Shared;

namespace Locations_api.Services.FinancesServices
{
    [Locations_api.Shared.Service]
    public class EcheancierService
    {

        private readonly PaiementRepository _paiementRepository;
        private readonly QuittanceService quittanceService;

        public EcheancierService(PaiementRepository paiementRepository, QuittanceService quittanceService)
        {
            this._paiementRepository = paiementRepository;
            this.quittanceService = quittanceService;
        }

        public List<EcheancierDTO> getEcheancier()
        {
            return this._paiementRepository.getEcheancier();
        }

        public List<EcheancierDTO> getDetailEcheancier(EcheancierDTO echeancier)
        {
            return this._paiementRepository.getDetailEcheancier(echeancier);
        }

        /// <summary>
        /// Validation is stored before receipts are attempted. For payment type 22, createQuittance
        /// rewrites echeance.date, so a caller reusing this object afterwards sees the period of
        /// the last receipt handled rather than the date it passed in.
        /// </summary>
        public void validEcheance(EcheancierDTO echeance)
        {
            _paiementRepository.validEcheance(echeance);
            // Errors while building receipts are thrown by createQuittance after the validation,
            // which they do not undo.
            quittanceService.createQuittance(echeance);
        }
    }
}
