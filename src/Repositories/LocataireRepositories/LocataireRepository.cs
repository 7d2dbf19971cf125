/*
 * Provides tenant queries on top of BaseRepository<Locataire>. One update stores a tenant's vCard
 * name, and two reads list a tenant's documents and the tenants present on a given date. Each
 * method adds its parameters to the inherited myDbT and then runs its statement.
 */
using Locations_api.Dto.Document;
using Locations_api.Models.Locataire;
using Locations_api.Shared;

namespace Locations_api.Repositories.LocataireRepositories
{
    [Repository]
    public class LocataireRepository : BaseRepository<Locataire>
    {


        #region Constructor

        public LocataireRepository()
        {
        }
        #endregion


        /// <summary>
        /// Writes only VCARDNAME, on the row whose IDLOCATAIRE matches locataire.idlocataire.
        /// </summary>
        public void saveVCard(Locataire locataire)
        {
            String sql = " " +
                            "UPDATE LOCATAIRE \r\n" +
                            "SET VCARDNAME = @vcardname \r\n" +
                            "WHERE IDLOCATAIRE = @idlocataire \r\n" +
                        "";
            myDbT.addParameter("@idlocataire", locataire.idlocataire);
            myDbT.addParameter("@vcardname", locataire.vcardname);
            myDbT.runSQL(sql);
        }

        /// <summary>
        /// Joins DOC to TYPDOC to add the type label as libelletypdoc, and keeps only document
        /// types 1 and 2.
        /// </summary>
        public List<DocTypDoc> getListDocBail(int idlocataire)
        {
            String sql = " " +
                            "SELECT DOC.*, TYPDOC.LIBELLE libelletypdoc \r\n" +
                            "FROM TYPDOC, DOC \r\n" +
                            "WHERE DOC.IDTYPDOC = TYPDOC.IDTYPDOC \r\n" +
                            "AND DOC.IDTYPDOC IN (1, 2) \r\n" +
                            "AND DOC.IDLOCATAIRE = @idlocataire\r\n" +
                        "";
            myDbT.addParameter("@idlocataire", idlocataire);
            return myDbT.getList<DocTypDoc>(sql);
        }


        /// <summary>
        /// A tenant counts as present when date lies between DTDEBUT and DTFIN inclusive. A null
        /// DTFIN is replaced by 9999-12-31, so tenants with no end date stay present.
        /// </summary>
        public List<Locataire> getListLocatairesPresents(DateTime date)
        {
            String sql = " " +
                            "SELECT * \r\n" +
                            "FROM LOCATAIRE\r\n" +
                            "WHERE @date BETWEEN DTDEBUT AND IFNULL(DTFIN, '9999-12-31')\r\n" +
                        "";
            myDbT.addParameter("@date", date);
            return myDbT.getList<Locataire>(sql);
        }

    }
}
