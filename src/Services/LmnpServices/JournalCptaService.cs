/*
 * Lists accounting journals read from JournalCptaRepository.
 */
using Locations_api.Models.Finances;
using Locations_api.Repositories.Lmnp;
using Locations_api.Shared;

namespace Locations_api.Services.LmnpServices
{
    [Locations_api.Shared.Service]
    public class JournalCptaService
    {
        private readonly JournalCptaRepository journalCptaRepository;

        public JournalCptaService(JournalCptaRepository journalCptaRepository) {
            this.journalCptaRepository = journalCptaRepository;
        }
        public List<JournalCpta> getList()
        {
            return this.journalCptaRepository.getList();
        }
    }
}
