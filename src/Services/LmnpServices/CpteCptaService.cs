/*
 * Lists, saves and deletes accounting accounts through CpteCptaRepository.
 */
using Locations_api.Models.Finances;
using Locations_api.Repositories.Lmnp;
using Locations_api.Shared;

namespace Locations_api.Services.LmnpServices
{
    [Locations_api.Shared.Service]
    public class CpteCptaService
    {
        private readonly CpteCptaRepository cpteCptaRepository;

        public CpteCptaService(CpteCptaRepository cpteCptaRepository)
        {
            this.cpteCptaRepository= cpteCptaRepository;
        }

       
        public List<CpteCpta> getList()
        {
            return this.cpteCptaRepository.getList();
        }

        /// <summary>
        /// Only the account id from the saved row is returned.
        /// </summary>
        public int save(CpteCpta cpteCpta)
        {
            return this.cpteCptaRepository.saveWithSequenceOrUpdate(cpteCpta).idcptecpta;
        }

        /// <summary>
        /// Deletion goes through the repository's own deleteCpteCpta rather than a generic delete.
        /// </summary>
        public void deleteCpteCpta(int idCpteCpta)
        {
            this.cpteCptaRepository.deleteCpteCpta(idCpteCpta);
        }
    }
}
