/*
 * Checks the mail, index and address-book tools over HTTP, reading what they produce from the
 * directory named by LOCATIONS_STUBS. Mail polls that directory's maildir for the message sent to
 * an address, so a test sends first and then waits. The contact test reads and writes card files
 * in its carddav folder directly.
 */
using System.Net.Http.Json;
using System.Text.RegularExpressions;
using Locations_api.Models.Locataire;
using Locations_api.Models.Tools;
using Xunit;

namespace Locations_api.Tests;

/// <summary>
/// E-mail confirmation, the IRL index and the address book, through HTTP against the stand-ins
/// that stubs/start.sh starts.
/// </summary>
public class ToolsTests
{
    /// <summary>
    /// Null-forgiving: the tests assume the variable is set.
    /// </summary>
    private static readonly string stubs = Environment.GetEnvironmentVariable("LOCATIONS_STUBS")!;

    private static async Task<string> Mail(string to)
    {
        // Up to 50 tries 200 ms apart, about 10 seconds, before giving up.
        for (int i = 0; i < 50; i++)
        {
            // Newest file first, so a later mail to the same address wins.
            var mail = Directory.GetFiles(Path.Combine(stubs, "mail/new")).OrderByDescending(File.GetLastWriteTimeUtc).Select(File.ReadAllText)
                .FirstOrDefault(m => m.Contains("X-RcptTo: " + to));
            if (mail != null)
            {
                // Quoted-printable: soft line breaks and =3D.
                return mail.Replace("=\n", "").Replace("=3D", "=");
            }
            await Task.Delay(200);
        }
        throw new TimeoutException("no mail to " + to);
    }

    [Fact]
    public async Task Email_confirmation_mails_a_link_and_makes_the_user_of_a_single_tenant()
    {
        var (_, idlocataire) = await LocationTests.Rental("Courriel");
        var (_, twin1) = await LocationTests.Rental("Jumeau");
        var (_, twin2) = await LocationTests.Rental("Jumelle");
        // Both twins now share one address.
        App.Sql($"UPDATE LOCATAIRE SET EMAIL = 'jumeaux@example.org' WHERE IDLOCATAIRE IN ({twin1}, {twin2})");

        await App.Post("/api/send-email", "jumeaux@example.org");
        await App.Post("/api/send-email", "Courriel@example.org");
        string mail = await Mail("Courriel@example.org");
        // Waits for the twins' mail too: it is sent even though no user is made.
        await Mail("jumeaux@example.org");

        // The link's id has a GUID shape: 8 hex digits, then 27 hex digits or dashes.
        Assert.Matches(new Regex("href=\"http://localhost:5000/choosepassword\\?id=[0-9a-f]{8}-[0-9a-f-]{27}\""), mail);
        // The id in the link is the value stored in the new user's PASSWORD column.
        Assert.Contains("?id=" + App.Sql("SELECT PASSWORD FROM USER WHERE LOGIN = 'Courriel@example.org'") + "\"", mail);
        // The raw client is used because a failure status is expected here.
        Assert.False((await App.Client.PostAsJsonAsync("/api/send-email", "pas une adresse")).IsSuccessStatusCode);
        Assert.Equal(idlocataire, App.Id("SELECT IDLOCATAIRE FROM USER WHERE LOGIN = 'Courriel@example.org'"));
        Assert.Equal("Courriel", App.Sql("SELECT NOM FROM USER WHERE LOGIN = 'Courriel@example.org'"));
        // No user for an address that matches two tenants.
        Assert.Equal(0L, App.Sql("SELECT COUNT(*) FROM USER WHERE LOGIN = 'jumeaux@example.org'"));
    }

    [Fact]
    public async Task Last_IRL_index_is_parsed_from_the_series()
    {
        var irl = await App.Get<IndiceIrl>("/api/insee/lastirl");

        Assert.Equal(("2024", 3, "3ème trimestre 2024", 144.51m), (irl.annee, irl.trimestre, irl.libelle, irl.indice));
    }

    [Fact]
    public async Task Contacts_are_put_in_the_address_book_and_deleted()
    {
        var (_, idlocataire) = await LocationTests.Rental("Carnet");
        var locataire = await App.Get<Locataire>($"/api/locataire/get/{idlocataire}");
        locataire.dtnaiss = new DateTime(1980, 3, 5);
        locataire.nutel = "0601020304";

        var added = await App.Post<Locataire>("/api/tools/nextcloud/contact", locataire);
        // The card is named from the tenant's name and birth date as yyyyMMdd.
        string card = File.ReadAllText(Path.Combine(stubs, "carddav/Carnet_19800305.vcard"));

        Assert.Equal("Carnet_19800305.vcard", added.vcardname);
        Assert.Equal("Carnet_19800305.vcard", App.Sql($"SELECT VCARDNAME FROM LOCATAIRE WHERE IDLOCATAIRE = {idlocataire}"));
        // The family name is upper-cased in the N field.
        Assert.Contains("N:CARNET;Paul", card);
        Assert.Contains("TEL;TYPE=CELL:0601020304", card);

        var deleted = await (await App.Client.DeleteAsync($"/api/tools/nextcloud/contact/{idlocataire}")).Content.ReadFromJsonAsync<bool>();
        Assert.True(deleted);
        Assert.False(File.Exists(Path.Combine(stubs, "carddav/Carnet_19800305.vcard")));
        // Delete removes the file and clears VCARDNAME to empty.
        Assert.Equal("", App.Sql($"SELECT VCARDNAME FROM LOCATAIRE WHERE IDLOCATAIRE = {idlocataire}"));
        // An unrelated card that the next delete must leave in place.
        File.WriteAllText(Path.Combine(stubs, "carddav/Autre.vcard"), "BEGIN:VCARD");
        // With VCARDNAME empty, the delete answers false.
        Assert.False(await (await App.Client.DeleteAsync($"/api/tools/nextcloud/contact/{idlocataire}")).Content.ReadFromJsonAsync<bool>());
        Assert.True(File.Exists(Path.Combine(stubs, "carddav/Autre.vcard")));
        // Pointing VCARDNAME back at a file already gone still makes the delete answer false.
        App.Sql($"UPDATE LOCATAIRE SET VCARDNAME = 'Carnet_19800305.vcard' WHERE IDLOCATAIRE = {idlocataire}");
        Assert.False(await (await App.Client.DeleteAsync($"/api/tools/nextcloud/contact/{idlocataire}")).Content.ReadFromJsonAsync<bool>());
    }
}
