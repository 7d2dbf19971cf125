/*
 * Offers the same two tenant operations as the LocataireRepositories variant, in its own
 * namespace. saveVCard updates only VCARDNAME for the tenant's IDLOCATAIRE. getListDocBail lists
 * that tenant's DOC rows of types 1 and 2, with the TYPDOC label as libelletypdoc.
 */
using Locations_api.Dto.Document;
using Locations_api.Models.Locataire;
using Locations_api.Shared;

namespace Locations_api.Repositories.ToolsRepositories
{
    [Repository]
    public class LocataireRepository : BaseRepository<Locataire>
    {

        public LocataireRepository() {
        }


        public void saveVCard(Locataire locataire)
        {
            String sql = " UPDATE LOCATAIRE " +
                          " SET VCARDNAME = @vcardname " +
                          " WHERE IDLOCATAIRE = @idlocataire ";
            // The parameters go on the inherited myDbT before runSQL executes the update.
            myDbT.addParameter("@idlocataire", locataire.idlocataire);
            myDbT.addParameter("@vcardname", locataire.vcardname);
            myDbT.runSQL(sql);
        }

        public List<DocTypDoc> getListDocBail(int idlocataire)
        {
            String sql = " SELECT DOC.*, TYPDOC.LIBELLE libelletypdoc " +
                         " FROM TYPDOC, DOC " +
                         " WHERE DOC.IDTYPDOC = TYPDOC.IDTYPDOC " +
                         " AND DOC.IDTYPDOC IN (1, 2) " +
                         " AND DOC.IDLOCATAIRE = @idlocataire ";
            myDbT.addParameter("@idlocataire", idlocataire);
            return myDbT.getList<DocTypDoc>(sql);
        }
    }
}
