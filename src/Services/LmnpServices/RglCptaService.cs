/*
 * Lists, saves and deletes accounting payment records for a rental through RglCptaRepository, and
 * returns that repository's balance.
 */
using Locations_api.Dtos.LmnpDtos;
using Locations_api.Models.Finances;
using Locations_api.Repositories.Lmnp;
using Locations_api.Services.LmnpServices.Helpers;

namespace Locations_api.Services.LmnpServices
{
    [Locations_api.Shared.Service]
    public class RglCptaService
    {
        private readonly Repositories.Lmnp.RglCptaRepository rglCptaRepository;
        private readonly RubriqueCptaRepository rubriqueCptaRepository;

        public RglCptaService(Repositories.Lmnp.RglCptaRepository rglCptaRepository, RubriqueCptaRepository rubriqueCptaRepository)
        {
            this.rglCptaRepository = rglCptaRepository;
            this.rubriqueCptaRepository = rubriqueCptaRepository;
        }

        public List<RglCptaDto> getList(int idLocation)
        {
            return this.rglCptaRepository.getList(idLocation);
        }

        /// <summary>
        /// This overload also narrows the rental's records to one payment type.
        /// </summary>
        public List<RglCptaDto> getList(int idLocation, int idTypPaiement)
        {
            return this.rglCptaRepository.getList(idLocation,idTypPaiement);
        }

        /// <summary>
        /// Unlike most services here, this saves with saveOrUpdate rather than
        /// saveWithSequenceOrUpdate.
        /// </summary>
        public RglCpta saveRglCpta(RglCpta rglCpta)
        {
            return this.rglCptaRepository.saveOrUpdate(rglCpta);
        }

        public void deleteRglCpta(int idRglCpta)
        {
            this.rglCptaRepository.delete(idRglCpta);
        }

        /// <summary>
        /// This takes no rental or year, unlike EtatCptaService.getBalance.
        /// </summary>
        public List<BalanceCptaDto> getBalance()
        {
            return this.rglCptaRepository.getBalance();
        }

    }
}
