/*
 * Reads a year's accounting entries and saves batches of entries under one piece number drawn from
 * EcritureCptaRepository.
 */
using Locations_api.Models.Finances;
using Locations_api.Repositories.Lmnp;
using Locations_api.Shared;

namespace Locations_api.Services.LmnpServices
{
    [Locations_api.Shared.Service]
    public class EcritureCptaService

    {
        private readonly Repositories.Lmnp.EcritureCptaRepository ecritureCptaRepository;

        public EcritureCptaService(Repositories.Lmnp.EcritureCptaRepository ecritureCptaRepository) {
            this.ecritureCptaRepository = ecritureCptaRepository;
        }

        public List<EcritureCpta> getListEcritureCpta(int annee)
        {
            return ecritureCptaRepository.getListEcritureCpta(annee);
        }

        /// <summary>
        /// nextNuPiece is called once, so every entry in the list shares one piece number and forms
        /// one piece. An empty list still draws a number. The same instances are returned, now
        /// carrying nupiece.
        /// </summary>
        public List<EcritureCpta> saveEcritureCpta(List<EcritureCpta> listEcritureCpta)
        {
            int nuPiece = ecritureCptaRepository.nextNuPiece();
            listEcritureCpta.ForEach(ecr =>
            {
                ecr.nupiece= nuPiece;
                ecritureCptaRepository.save(ecr);
            });
            return listEcritureCpta;
        }

    }
}
