/*
 * Lists Payeur rows through a MyDb<Payeur> passed to the constructor. It has no base class, and
 * getList passes null as its only argument.
 */
using Locations_api.Shared;
using Locations_api.Models.Finances;
using System.Collections.Generic;

namespace Locations_api.Repositories.FinancesRepositories {

    [Repository]
    public class PayeurRepository {
        private readonly MyDb<Payeur> myDb;
        public PayeurRepository(MyDb<Payeur> myDb) {
            this.myDb = myDb;
        }

        public List<Payeur> getList() {
            return this.myDb.getList(null);
        }
    }

}
