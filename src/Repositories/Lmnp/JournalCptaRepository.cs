/*
 * Reads every accounting journal row through a MyDb<JournalCpta> passed to the constructor,
 * without deriving from BaseRepository.
 */
using Locations_api.Models.Finances;
using Locations_api.Shared;

namespace Locations_api.Repositories.Lmnp
{
    [Repository]
    public class JournalCptaRepository
    {
        private readonly MyDb<JournalCpta> myDb;

        public JournalCptaRepository(MyDb<JournalCpta> myDb)
        {
            this.myDb = myDb;
        }

        public List<JournalCpta> getList()
        {
            string sql = @" SELECT * FROM JOURNALCPTA ";

            return myDb.getList<JournalCpta>(sql);
        }
    }
}
