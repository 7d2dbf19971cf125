/*
 * Checks shared pieces: seeded reference rows, the to-do and user endpoints, the French
 * number-to-words helper, and two repository behaviours run directly rather than over HTTP, namely
 * filtering on set properties only and dropping bound parameters between statements.
 */
using Locations_api.Models.Locataire;
using Locations_api.Models.Security;
using Locations_api.Models.Settings;
using Locations_api.Repositories.LocataireRepositories;
using Locations_api.Repositories.SettingsRepositories;
using Locations_api.Services.LmnpServices.Helpers;
using Xunit;

namespace Locations_api.Tests;

public class SharedTests
{
    [Fact]
    public async Task Civilite_lists_the_rows_of_CIVILITE()
    {
        var list = await App.Get<List<Civilite>>("/Civilite");

        Assert.Equal(new[] { (1, "M.", "Monsieur"), (2, "Mme", "Madame") }, list.Select(c => (c.civilite, c.libellecourt, c.libellelong)));
    }

    [Fact]
    public async Task Todo_lists_the_rows_of_TODO()
    {
        // The row is inserted raw; the endpoint must return it unchanged.
        int id = App.Id("INSERT INTO TODO (LIBELLE, DONE) VALUES ('Relancer la CAF', 'N')");

        var list = await App.Get<List<ToDo>>("/api/settings/todo");

        Assert.Contains(list, t => t.idtodo == id && t.libelle == "Relancer la CAF" && t.done == "N");
    }

    [Fact]
    public async Task User_post_stores_the_user()
    {
        await App.Post("/api/user", new User { login = "posted@example.org", password = "pw", role = "admin", nom = "Lefranc", prenom = "Marc" });

        // Read back with SQL, as the post's response is not checked.
        Assert.Equal("Lefranc", App.Sql("SELECT NOM FROM USER WHERE LOGIN = 'posted@example.org'"));
        Assert.Equal("admin", App.Sql("SELECT ROLE FROM USER WHERE LOGIN = 'posted@example.org'"));
    }

    /// <summary>
    /// Covers 'et un' for 21 and 71, 'quatre-vingts' and 'cents' taking s only when nothing
    /// follows, invariable 'mille' and plural 'millions'.
    /// </summary>
    [Fact]
    public void NumberToText_writes_French_words_with_their_irregular_cases()
    {
        Assert.Equal("huit cent douze", NumberToText.IntToFr(812));
        Assert.Equal("zéro", NumberToText.IntToFr(0));
        Assert.Equal("dix-sept", NumberToText.IntToFr(17));
        Assert.Equal("vingt et un", NumberToText.IntToFr(21));
        Assert.Equal("soixante et onze", NumberToText.IntToFr(71));
        Assert.Equal("soixante-dix-neuf", NumberToText.IntToFr(79));
        Assert.Equal("quatre-vingts", NumberToText.IntToFr(80));
        Assert.Equal("quatre-vingt-un", NumberToText.IntToFr(81));
        Assert.Equal("quatre-vingt-onze", NumberToText.IntToFr(91));
        Assert.Equal("cent", NumberToText.IntToFr(100));
        Assert.Equal("deux cents", NumberToText.IntToFr(200));
        Assert.Equal("deux cent un", NumberToText.IntToFr(201));
        Assert.Equal("mille", NumberToText.IntToFr(1000));
        Assert.Equal("deux mille trois cent quatre-vingts", NumberToText.IntToFr(2380));
        Assert.Equal("quatre-vingt mille", NumberToText.IntToFr(80000));
        Assert.Equal("deux cent mille", NumberToText.IntToFr(200000));
        Assert.Equal("deux millions", NumberToText.IntToFr(2000000));
    }

    [Fact]
    public async Task A_filter_uses_only_the_properties_that_are_set()
    {
        await App.Get<List<Civilite>>("/Civilite");
        // Two tenants share an address and one has another; 901 and 902 are property ids with no
        // property rows.
        App.Sql("INSERT INTO LOCATAIRE (IDLOCATION, NOM, EMAIL, MTCAUTION) VALUES (901, 'Filtre', 'filtre@example.org', 0), (901, 'Autre', 'autre@example.org', 0), (902, 'Filtre2', 'filtre@example.org', 0)");
        var repository = new LocataireRepository();

        // Only email is set, so both rows with that address match whatever their property.
        var byEmail = repository.getList(new Locataire { email = "filtre@example.org" });
        // Setting idlocation too narrows the match to property 902.
        var byEmailAndLocation = repository.getList(new Locataire { email = "filtre@example.org", idlocation = 902 });

        Assert.Equal(new[] { "Filtre", "Filtre2" }, byEmail.Select(l => l.nom).OrderBy(n => n));
        Assert.Equal("Filtre2", Assert.Single(byEmailAndLocation).nom);
    }

    /// <summary>
    /// Subclassing gives the test access to getObject and myDbT.
    /// </summary>
    private class CiviliteProbe : CiviliteRepository
    {
        public string? idAfterGetObject()
        {
            // getObject(1) runs a statement that binds @id; the SELECT then goes through the same
            // myDbT.
            getObject(1);
            return myDbT.getScalar("SELECT @id");
        }
    }

    [Fact]
    public async Task Parameters_do_not_leak_into_the_next_statement()
    {
        await App.Get<List<Civilite>>("/Civilite");

        // A statement that names @id without binding it is refused: getObject's @id is gone.
        var error = Assert.Throws<MySqlConnector.MySqlException>(() => new CiviliteProbe().idAfterGetObject());
        Assert.Contains("@id", error.Message);
    }
}
