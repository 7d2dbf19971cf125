/*
 * Exercises properties, tenants, reference lists, banks and login over HTTP, building each case
 * from Rental, which the tools tests also call. Rental saves a property and a tenant through the
 * API, then adds with raw SQL the payment-type links, the group row and the two monthly amounts
 * that the rent and account endpoints read. Checks compare what the endpoints answer with those
 * seeded rows.
 */
using System.IdentityModel.Tokens.Jwt;
using Locations_api.Dto.Document;
using Locations_api.Dtos.EvaluationDtos;
using Locations_api.Dtos.LocataireDtos;
using Locations_api.Models.Banque;
using Locations_api.Models.Finances;
using Locations_api.Models.Locataire;
using Locations_api.Models.Location;
using Locations_api.Models.Security;
using Xunit;

namespace Locations_api.Tests;

/// <summary>
/// Properties, tenants, reference lists, banks and login, through HTTP.
/// </summary>
public class LocationTests
{
    /// <summary>
    /// A property with a tenant whose rent is 700 and charges 112 a month from January 2026.
    /// </summary>
    public static async Task<(int idlocation, int idlocataire)> Rental(string name)
    {
        // The save answers with the saved property, whose id the tenant save and the SQL below
        // use.
        var location = await App.Post<Location>("/api/location/save", new Location
        {
            adresse1 = "3 rue des Lilas", adresse2 = "Apt 12", codepostal = "69003", commune = "Lyon",
            libellemnemo = name, mtapport = 20000, dtnotaire = new DateTime(2020, 3, 15)
        });
        // The tenant's e-mail is the name plus a fixed domain, which the e-mail tests rely on.
        int idlocataire = await App.Post<int>("/api/locataire/save", new Locataire
        {
            idlocation = location.idLocation, civilite = "M.", nom = name, prenom = "Paul",
            email = name + "@example.org", dtdebut = new DateTime(2026, 1, 1)
        });
        int id = location.idLocation;
        // Links detail types 22, 23 and 24 under group 22.
        App.Sql($"INSERT INTO LOCTYPPAIEMENT VALUES (22, 22, {id}), (23, 22, {id}), (24, 22, {id})");
        // Puts the property in a group of its own id.
        App.Sql($"INSERT INTO GROUPELOCATION VALUES ({id}, {id})");
        // 700 and 112 a month on detail types 23 and 24, tied to the tenant; the monthly call adds
        // them to 812.
        App.Sql($@"INSERT INTO MTPAIEMENT (IDTYPPAIEMENT, IDLOCATION, DTDEBUT, PCITE, JOURECH, MTPAIEMENT, IDLOCATAIRE) VALUES
            (23, {id}, '2026-01-01', 'M', 1, 700, {idlocataire}), (24, {id}, '2026-01-01', 'M', 1, 112, {idlocataire})");
        return (id, idlocataire);
    }

    [Fact]
    public async Task Properties_are_saved_listed_read_with_their_last_rent()
    {
        var (id, _) = await Rental("Prop");
        // An older 650 from 2025; the last-rent endpoint must pick the 700 that starts in 2026.
        App.Sql($"INSERT INTO MTPAIEMENT (IDTYPPAIEMENT, IDLOCATION, DTDEBUT, PCITE, JOURECH, MTPAIEMENT) VALUES (23, {id}, '2025-01-01', 'M', 1, 650)");

        Assert.Contains(await App.Get<List<Location>>("/api/location/list"), l => l.idLocation == id);
        Assert.Equal("Prop", (await App.Get<Location>($"/api/location/get/{id}")).libellemnemo);
        var last = await App.Get<EvalInvestLastLoyersDto>($"/api/location/lastloyer/{id}");
        Assert.Equal(700, last.mtloyerhc);
        Assert.Equal(112, last.mtcharges);
    }

    [Fact]
    public async Task Tenants_are_saved_read_listed_and_deleted()
    {
        var (id, idlocataire) = await Rental("Tenant");
        // A second tenant whose stay ended in June 2025.
        int gone = await App.Post<int>("/api/locataire/save", new Locataire { idlocation = id, nom = "Parti", dtfin = new DateTime(2025, 6, 30) });
        // Two documents, of types 1 and 6; only the type-1 one comes back as the lease.
        App.Sql($"INSERT INTO DOC (IDTYPDOC, IDLOCATAIRE, NOMFIC) VALUES (1, {idlocataire}, 'bail.pdf'), (6, {idlocataire}, 'q.pdf')");

        Assert.Equal("Tenant", (await App.Get<Locataire>($"/api/locataire/get/{idlocataire}")).nom);
        // Both tenants of the property, in creation order.
        Assert.Equal(new[] { idlocataire, gone }, (await App.Get<List<Locataire>>($"/api/locataire/list/{id}")).Select(l => l.idlocataire));
        // Property id 0 still lists this tenant, across properties.
        Assert.Contains(await App.Get<List<Locataire>>("/api/locataire/list/0"), l => l.idlocataire == idlocataire);
        Assert.Equal("Bail", Assert.Single(await App.Get<List<DocTypDoc>>($"/api/locataire/docbail/{idlocataire}")).libelletypdoc);
        // Only tenants present on that day: the one whose stay ended in 2025 is left out.
        var presents = await App.Get<List<Locataire>>("/api/locataire/presents?date=2026-01-01");
        Assert.Contains(presents, l => l.idlocataire == idlocataire);
        Assert.DoesNotContain(presents, l => l.idlocataire == gone);

        await App.Delete($"/api/locataire/delete/{gone}");
        Assert.Single(await App.Get<List<Locataire>>($"/api/locataire/list/{id}"));
    }

    [Fact]
    public async Task Insurance_lists_a_tenants_periods()
    {
        var (_, idlocataire) = await Rental("Assur");
        // IDDOC 0 leaves the period without a document.
        App.Sql($"INSERT INTO ASSURANCE (IDLOCATAIRE, DTDEBUT, DTFIN, IDDOC) VALUES ({idlocataire}, '2026-01-01', '2026-12-31', 0)");

        var list = await App.Get<List<Assurance>>($"/api/locataire/assurance/{idlocataire}");

        Assert.Equal(new DateTime(2026, 12, 31), Assert.Single(list).dtfin);
    }

    [Fact]
    public async Task Account_calls_rent_month_by_month_and_shows_payments()
    {
        var (id, idlocataire) = await Rental("Compte");
        // One payment of 812 by payer 1, due 1 January 2026 and received on the 3rd.
        App.Sql($@"INSERT INTO PAIEMENT (IDLOCATION, IDLOCATAIRE, IDTYPPAIEMENT, DTPAIEMENT, DTPAIEMENTREEL, MTPAIEMENT, CDFICTIF, IDPAYEUR, IDPAIEMENTLOC)
            VALUES ({id}, {idlocataire}, 22, '2026-01-01', '2026-01-03', 812, 0, 1, 0)");

        var account = await App.Get<List<CompteLocataire>>($"/api/locataire/compte/{id}?idlocataire={idlocataire}");

        // Each month calls 700 + 112 = 812.
        Assert.Equal(812, account.First(c => c.dt == new DateTime(2026, 1, 1)).mtappel);
        Assert.Equal(12, account.Count(c => c.mtappel == 812));
        var paid = Assert.Single(account, c => c.mtregle != 0);
        // The paid row carries the amount and the payer's label.
        Assert.Equal((812m, "CAF"), (paid.mtregle, paid.payeur));
    }

    [Fact]
    public async Task New_lease_lists_lengths_terms_and_usages()
    {
        var lists = await App.Get<NouveauBailRequest>("/api/locataire/nouveaubail");

        Assert.Contains(lists.listdureecontrat, d => d.libelle == "3 ans");
        Assert.Contains(lists.listmodalitereglement, m => m.libelle == "Virement");
        Assert.Contains(lists.listusagelocaux, u => u.libelle == "Habitation principale");
    }

    [Fact]
    public async Task Payers_list_the_CAF()
    {
        Assert.Contains(await App.Get<List<Payeur>>("/api/finances/payeur/list"), p => p.idpayeur == 1 && p.libelle == "CAF");
    }

    /// <summary>
    /// Adds the nested account list so the listwithcomptes response can be read into it.
    /// </summary>
    private class BankWithAccounts : Bq
    {
        public List<CpteBanque> listCpteBanque { get; set; } = new();
    }

    [Fact]
    public async Task Banks_and_their_accounts_are_saved_listed_and_deleted()
    {
        var bank = await App.Post<Bq>("/api/banque/save", new Bq { libelle = "Banque" });
        // Saving with an existing idbq renames that bank; the list check finds the new label under
        // the same id.
        await App.Post<Bq>("/api/banque/save", new Bq { idbq = bank.idbq, libelle = "Banque AURA" });
        var kept = await App.Post<CpteBanque>("/api/banque/compte/save", new CpteBanque { idbq = bank.idbq, nucpte = "FR76 1" });
        var dropped = await App.Post<CpteBanque>("/api/banque/compte/save", new CpteBanque { idbq = bank.idbq, nucpte = "FR76 2" });

        Assert.Contains(await App.Get<List<Bq>>("/api/banque/list"), b => b.idbq == bank.idbq && b.libelle == "Banque AURA");
        Assert.Equal(2, (await App.Get<List<CpteBanque>>($"/api/banque/comptes/{bank.idbq}")).Count);
        // After one account is deleted, the nested list holds only the kept one.
        await App.Delete($"/api/banque/compte/delete/{dropped.idcptebq}");
        var withAccounts = (await App.Get<List<BankWithAccounts>>("/api/banque/listwithcomptes")).Single(b => b.idbq == bank.idbq);
        Assert.Equal(kept.idcptebq, Assert.Single(withAccounts.listCpteBanque).idcptebq);
    }

    [Fact]
    public async Task Login_answers_a_token_with_role_and_login_or_nothing()
    {
        var (_, idlocataire) = await Rental("Login");
        // Password stored as given, tied to the tenant with role locataire.
        App.Sql($"INSERT INTO USER (LOGIN, PASSWORD, ROLE, IDLOCATAIRE) VALUES ('login', 'pw', 'locataire', {idlocataire})");

        // The body is the raw token text; ReadJwtToken parses its claims without checking the
        // signature.
        var token = await (await App.Post("/api/user/login", new User { login = "login", password = "pw" })).Content.ReadAsStringAsync();
        var wrong = await (await App.Post("/api/user/login", new User { login = "login", password = "no" })).Content.ReadAsStringAsync();

        var claims = new JwtSecurityTokenHandler().ReadJwtToken(token).Claims;
        Assert.Contains(claims, c => c.Type == "role" && c.Value == "locataire");
        Assert.Contains(claims, c => c.Type == "user" && c.Value == "login");
        // A wrong password gets an empty body rather than a token.
        Assert.Equal("", wrong);
    }
}
