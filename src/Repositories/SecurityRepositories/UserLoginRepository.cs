/*
 * Looks up a user by login and password across two branches. The first branch takes NOM and PRENOM
 * from the linked LOCATAIRE, and the second takes them from USER itself when IDLOCATAIRE is null,
 * so a USER row can match at most one branch. The result comes from getObject<User> on the
 * inherited myDbT.
 */
using Locations_api.Models.Security;
using Locations_api.Shared;

namespace Locations_api.Repositories.SecurityRepositories
{
    [Repository]
    public class UserLoginRepository : BaseRepository<User>
    {

        public User Authenticate(User userLogin)
        {
            String sql = " " +
                            "SELECT LOCATAIRE.NOM, LOCATAIRE.PRENOM, ROLE, LOGIN\r\n" +
                            "FROM USER, LOCATAIRE\r\n" +
                            "WHERE USER.LOGIN = @login \r\n" +
                            "AND USER.PASSWORD = @password\r\n" +
                            "AND USER.IDLOCATAIRE = LOCATAIRE.IDLOCATAIRE\r\n" +
                            "UNION ALL\r\n" +
                            "SELECT NOM, PRENOM, ROLE, LOGIN\r\n" +
                            "FROM USER\r\n" +
                            "WHERE USER.LOGIN = @login \r\n" +
                            "AND USER.PASSWORD = @password\r\n" +
                            "AND USER.IDLOCATAIRE IS NULL\r\n" +
                        "";
            // Both placeholders are used in both branches of the union.
            myDbT.addParameter("@login", userLogin.login);
            myDbT.addParameter("@password", userLogin.password);
            return myDbT.getObject<User>(sql);
        }
    }
}
