/*
 * Drives the LMNP endpoints over HTTP through the App helper and checks the amounts they compute.
 * Rows that no endpoint creates are seeded with raw SQL. Each test makes its own property through
 * Property, while accounts, journals, payment types and statements are shared tables. Expected
 * figures are traced from the seeded amounts: schedules from the property's monthly amounts,
 * payments from PAIEMENT rows and yearly depreciation from AMORT rows, each posted to the account
 * its RGLCPTA rule names.
 */
using Locations_api.Dtos.LmnpDtos;
using Locations_api.Models.Finances;
using Locations_api.Models.Location;
using Xunit;

namespace Locations_api.Tests;

/// <summary>
/// LMNP accounting: depreciation, accounts, entries, ledger and statements, journals, rules and
/// rubriques, through HTTP.
/// </summary>
public class LmnpTests
{
    /// <summary>
    /// Saves a property with only a short name and a notary date and returns the id in the saved
    /// object; each test passes its own name.
    /// </summary>
    private static async Task<int> Property(string name)
    {
        return (await App.Post<Location>("/api/location/save", new Location { libellemnemo = name, dtnotaire = new DateTime(2024, 5, 2) })).idLocation;
    }

    [Fact]
    public async Task Depreciation_items_are_saved_listed_and_tabled_down_to_zero()
    {
        int id = await Property("Amort");
        // Assert.Single with a predicate both picks the seeded furniture component and fails if
        // that label is found more or less than once.
        var mobilier = Assert.Single(await App.Get<List<Composant>>("/api/lmnp/amort/composants"), c => c.libelle == "Mobilier");

        // The item runs 5 years from 1 July 2024 while its component defaults to 7; the table
        // follows the item's 5, as the 200 a year below shows.
        var amort = await App.Post<Amort>("/api/lmnp/amort/save", new Amort
        {
            idlocation = id, libelle = "Canapé", idcomposant = mobilier.idcomposant, dtdebut = new DateTime(2024, 7, 1), dureeamort = 5, mtamort = 1000
        });
        var table = await App.Get<List<TableauAmortissementDto>>($"/api/lmnp/amort/tableau/{id}/{amort.idamort}");

        // The list joins the component and property labels onto each item; the pattern match turns
        // the single row into a pair so both labels are checked in one assertion.
        Assert.Equal(("Mobilier", "Amort"), Assert.Single(await App.Get<List<AmortissementDto>>($"/api/lmnp/amort/list/{id}")) is var a ? (a.libellecomposant, a.libellelocation) : default);
        Assert.Equal(7, mobilier.dureeamort);
        // Six rows: a part year 2024, four full years 2025 to 2028 and a remainder in 2029, each
        // row ending on 31 December.
        Assert.Equal(6, table.Count);
        Assert.Equal("2025-12-31", table[1].dtfin);
        // The first year is prorated: 1000 × 183 / 360 / 5 ≈ 101.67, compared to 6 decimals.
        Assert.Equal(1000m * 183 / 360 / 5, table[0].dotation, 6);
        // Each full year charges 1000 / 5 = 200.
        Assert.All(table.Skip(1).SkipLast(1), row => Assert.Equal(200m, row.dotation));
        Assert.Equal(0m, table[5].vncfin);
        // The last row takes what is left, 1000 − 101.67 − 4 × 200 ≈ 98.33, so the closing book
        // value is exactly 0.
        Assert.Equal(table[5].vncdepart, table[5].dotation, 2);
    }

    [Fact]
    public async Task Accounts_are_saved_listed_and_deleted()
    {
        // The save answers with the new row id, not the object; the two ids tell the kept and the
        // deleted account apart.
        int kept = await App.Post<int>("/api/lmnp/cptecpta/save", new CpteCpta { nucpte = 706000, libelle = "Loyers" });
        int dropped = await App.Post<int>("/api/lmnp/cptecpta/save", new CpteCpta { nucpte = 999, libelle = "Erreur" });

        await App.Delete($"/api/lmnp/cptecpta/delete/{dropped}");

        var list = await App.Get<List<CpteCpta>>("/api/lmnp/cptecpta/list");
        Assert.Contains(list, c => c.idcptecpta == kept && c.nucpte == 706000);
        Assert.DoesNotContain(list, c => c.idcptecpta == dropped);
    }

    [Fact]
    public async Task Entries_saved_together_share_one_piece_number()
    {
        // Builds one line of an 812 rent in journal 1 on 1 April 2023; only the side changes
        // between calls.
        var entry = (string sens) => new EcritureCpta { idjournalcpta = 1, dtecriturecpta = new DateTime(2023, 4, 1), nucpte = 512000, sens = sens, libelle = "Loyer", montant = 812 };

        // One save with two lines returns them with a piece number the server gives to the whole
        // batch.
        var first = await App.Post<List<EcritureCpta>>("/api/lmnp/ecriture/save", new[] { entry("D"), entry("C") });
        var second = await App.Post<List<EcritureCpta>>("/api/lmnp/ecriture/save", new[] { entry("D") });

        var year = await App.Get<List<EcritureCpta>>("/api/lmnp/ecriture/list/2023");
        // The lines of the first piece come back in the order they were sent, debit then credit.
        Assert.Equal(new[] { "D", "C" }, year.Where(e => e.nupiece == first[0].nupiece).Select(e => e.sens));
        Assert.NotEqual(first[0].nupiece, second[0].nupiece);
        // Three lines in 2023 holds only while no other test writes entries for that year.
        Assert.Equal(3, year.Count);
    }

    [Fact]
    public async Task Journals_are_listed()
    {
        var journals = await App.Get<List<JournalCpta>>("/api/lmnp/journal/list");

        // The four seeded journals, in id order.
        Assert.Equal(new[] { (1, "Banque"), (2, "Ventes"), (3, "Achats"), (4, "Opérations diverses") }, journals.Select(j => (j.idjournalcpta, j.libelle)));
    }

    [Fact]
    public async Task Rules_are_saved_listed_by_type_balanced_and_deleted()
    {
        int id = await Property("Regles");
        // App.Id runs the insert and returns the new id; the first type acts as the group and the
        // second as its detail.
        int group = App.Id("INSERT INTO TYPPAIEMENT (LIBELLE) VALUES ('Parking')");
        int detail = App.Id("INSERT INTO TYPPAIEMENT (LIBELLE) VALUES ('Place')");
        // Links the detail type to the group for this property; the rule saved below names this
        // pair.
        App.Sql($"INSERT INTO LOCTYPPAIEMENT VALUES ({detail}, {group}, {id})");
        // Schedules 700 a month of the detail type from January 2026.
        App.Sql($"INSERT INTO MTPAIEMENT (IDTYPPAIEMENT, IDLOCATION, DTDEBUT, PCITE, JOURECH, MTPAIEMENT) VALUES ({detail}, {id}, '2026-01-01', 'M', 1, 700)");
        int account = await App.Post<int>("/api/lmnp/cptecpta/save", new CpteCpta { nucpte = 512100, libelle = "Banque règle" });
        // Builds a commitment ('O') rule on the debit side of the new account for a given type
        // pair.
        var rule = (int type, int detail) => new RglCpta { idlocation = id, idtyppaiement = type, idtyppaiementdetail = detail, idjournalcpta = 1, sens = "D", idcptecpta = account, cdengagement = "O" };

        var kept = await App.Post<RglCpta>("/api/lmnp/rglcpta/save", rule(group, detail));
        // A rule on a pair the property has no link for, deleted at once, so neither the lists nor
        // the balance should see it.
        var dropped = await App.Post<RglCpta>("/api/lmnp/rglcpta/save", rule(45, 45));
        await App.Delete($"/api/lmnp/rglcpta/delete/{dropped.idrglcpta}");

        // Listing by property returns only the kept rule; listing by group adds the group's label.
        Assert.Equal(kept.idrglcpta, Assert.Single(await App.Get<List<RglCptaDto>>($"/api/lmnp/rglcpta/list/{id}")).idrglcpta);
        Assert.Equal("Parking", Assert.Single(await App.Get<List<RglCptaDto>>($"/api/lmnp/rglcpta/list/{id}/{group}")).libelletyppaiement);
        Assert.Empty(await App.Get<List<RglCptaDto>>($"/api/lmnp/rglcpta/list/{id}/45"));
        // Another property's rule on the same account posts only that property's 100 a month, and
        // paid amounts of every property are posted by their 'N' rules.
        int other = await Property("Regles2");
        // The second property links the same pair, schedules 100 a month and has 300 actually
        // paid.
        App.Sql($"INSERT INTO LOCTYPPAIEMENT VALUES ({detail}, {group}, {other})");
        App.Sql($"INSERT INTO MTPAIEMENT (IDTYPPAIEMENT, IDLOCATION, DTDEBUT, PCITE, JOURECH, MTPAIEMENT) VALUES ({detail}, {other}, '2026-01-01', 'M', 1, 100)");
        App.Sql($"INSERT INTO PAIEMENT (IDLOCATION, IDTYPPAIEMENT, MTPAIEMENT) VALUES ({other}, {detail}, 300)");
        // Both rules post to the same account: the 'O' one posts the 100 schedule as debit, the
        // 'N' one posts the 300 paid as credit.
        await App.Post<RglCpta>("/api/lmnp/rglcpta/save", new RglCpta { idlocation = other, idtyppaiement = group, idtyppaiementdetail = detail, sens = "D", idcptecpta = account, cdengagement = "O" });
        await App.Post<RglCpta>("/api/lmnp/rglcpta/save", new RglCpta { idlocation = other, idtyppaiement = group, idtyppaiementdetail = detail, sens = "C", idcptecpta = account, cdengagement = "N" });
        // The rent of 700 scheduled each month of 2026, posted by the rule, and the other property's 100.
        var balance = Assert.Single(await App.Get<List<BalanceCptaDto>>("/api/lmnp/rglcpta/balance"), b => b.nucpte == 512100);
        // Debit 700 × 12 + 100 × 12 = 9600, credit 300, balance 9600 − 300 = 9300; the deleted
        // rule adds nothing.
        Assert.Equal((9600.0, 300.0, 9300.0), (balance.mtdebit, balance.mtcredit, balance.solde));
    }

    [Fact]
    public async Task Ledger_balance_and_statement_post_payments_and_depreciation()
    {
        int id = await Property("Etat");
        int account = await App.Post<int>("/api/lmnp/cptecpta/save", new CpteCpta { nucpte = 411000, libelle = "Clients" });
        int charge = await App.Post<int>("/api/lmnp/cptecpta/save", new CpteCpta { nucpte = 681100, libelle = "Dotations" });
        // Links detail types 22 and 23 under group 22 for this property.
        App.Sql($"INSERT INTO LOCTYPPAIEMENT VALUES (22, 22, {id}), (23, 22, {id})");
        // Three non-commitment ('N') rules: type 22 payments debit 411000, type 23 payments credit
        // it, and the third rule is the one behind the 681100 line of the ledger.
        App.Sql($@"INSERT INTO RGLCPTA (IDLOCATION, IDTYPPAIEMENT, IDTYPPAIEMENTDETAIL, SENS, IDCPTECPTA, CDENGAGEMENT) VALUES
            ({id}, 22, 22, 'D', {account}, 'N'), ({id}, 22, 23, 'C', {account}, 'N'), ({id}, 47, 47, 'D', {charge}, 'N')");
        // Paid amounts of 1000 and 400 in March and April 2025.
        App.Sql($@"INSERT INTO PAIEMENT (IDLOCATION, IDTYPPAIEMENT, DTPAIEMENT, DTPAIEMENTREEL, MTPAIEMENT) VALUES
            ({id}, 22, '2025-03-01', '2025-03-02', 1000), ({id}, 23, '2025-04-01', '2025-04-02', 400)");
        // 1000 over 5 years from January 2024 gives 200 for 2025.
        App.Sql($"INSERT INTO AMORT (IDLOCATION, LIBELLE, IDCOMPOSANT, DTDEBUT, DUREEAMORT, MTAMORT) VALUES ({id}, 'Lit', 0, '2024-01-01', 5, 1000)");
        // The 'Bilan' statement is seeded; its id receives the rubriques below.
        int etat = Assert.Single(await App.Get<List<EtatCpta>>("/api/lmnp/etat/list"), e => e.libelle == "Bilan").idetatcpta;
        // A plain rubrique ('N') fed by accounts, then a total ('O') fed by other rubriques.
        var rubrique = await App.Post<RubriqueEtatCpta>("/api/lmnp/rubrique/save", new RubriqueEtatCpta { idetatcpta = etat, libelle = "Clients", nuordre = 1, cdcumul = "N" });
        var total = await App.Post<RubriqueEtatCpta>("/api/lmnp/rubrique/save", new RubriqueEtatCpta { idetatcpta = etat, libelle = "Total", nuordre = 2, cdcumul = "O" });
        // The detail route's id is an account for a plain rubrique and a rubrique for a total, as
        // these two calls show.
        await App.Post($"/api/lmnp/rubrique/detail/{account}", rubrique);
        await App.Post($"/api/lmnp/rubrique/detail/{rubrique.idrubrique}", total);
        // The line the first detail call made is found by SQL, then updated to count both sides
        // with a factor of −1.
        int line = App.Id($"SELECT IDPARAMRUBRIQETATCPTA FROM PARAMRUBRIQETATCPTA WHERE IDRUBRIQUE = {rubrique.idrubrique}");
        await App.Post("/api/lmnp/rubrique/param/update", new ParamRubriqEtatCpta { idparamrubriqetatcpta = line, idrubrique = rubrique.idrubrique, idcptecpta = account, debit = 1, credit = 1, coefmulti = -1 });

        // Another property's scheduled detail type, posted to its own account.
        int other = await Property("Etat2");
        int otherAccount = await App.Post<int>("/api/lmnp/cptecpta/save", new CpteCpta { nucpte = 411900, libelle = "Clients autres" });
        App.Sql($"INSERT INTO LOCTYPPAIEMENT VALUES (22, 22, {other}), (23, 22, {other})");
        // An 'O' rule of the other property on its own account, with 50 a month scheduled in 2025;
        // the property filter must keep 411900 out of this property's balance.
        App.Sql($"INSERT INTO RGLCPTA (IDLOCATION, IDTYPPAIEMENT, IDTYPPAIEMENTDETAIL, SENS, IDCPTECPTA, CDENGAGEMENT) VALUES ({other}, 22, 23, 'C', {otherAccount}, 'O')");
        App.Sql($"INSERT INTO MTPAIEMENT (IDTYPPAIEMENT, IDLOCATION, DTDEBUT, PCITE, JOURECH, MTPAIEMENT) VALUES (23, {other}, '2025-01-01', 'M', 1, 50)");

        var ledger = await App.Get<List<GrandLivreDto>>($"/api/lmnp/etat/grandlivre/{id}/2025");
        var balances = await App.Get<List<BalanceCptaDto>>($"/api/lmnp/etat/balance/{id}/2025");
        var balance = Assert.Single(balances, b => b.nucpte == 411000);
        Assert.DoesNotContain(balances, b => b.nucpte == 411900);
        var statement = await App.Get<List<EtatCptaDto>>($"/api/lmnp/etat/resultat/{etat}/{id}/2025");

        // Ledger lines: the two payments on their sides, then 200 of depreciation.
        Assert.Equal(new[] { (411000, "D", 1000.0), (411000, "C", 400.0), (681100, "D", 200.0) }, ledger.Select(l => (l.nucpte, l.sens, l.mtecriture)));
        // The depreciation line is dated at the end of the year.
        Assert.Equal(new DateTime(2025, 12, 31), ledger[2].dtecriture);
        Assert.Equal((1000.0, 400.0, 600.0), (balance.mtdebit, balance.mtcredit, balance.solde));
        // Clients counts both sides of 411000 times −1: (1000 − 400) × −1 = −600; Total sums
        // Clients, so it is also −600.
        Assert.Equal(new[] { ("Clients", -600.0), ("Total", -600.0) }, statement.Select(s => (s.libellerubrique, s.montant)));
        // With current year Y, Range(2024, Y − 2022) runs from 2024 to Y + 1.
        Assert.Equal(Enumerable.Range(2024, DateTime.Now.Year - 2022), await App.Get<List<int>>($"/api/lmnp/etat/annees/{id}"));
    }

    [Fact]
    public async Task Rubriques_are_placed_detailed_updated_and_deleted_with_their_lines()
    {
        // A new statement, so its rubrique list holds only what this test saves.
        int etat = App.Id("INSERT INTO ETATCPTA (LIBELLE) VALUES ('Résultat')");
        var save = (string libelle, int nuordre, string cdcumul) => App.Post<RubriqueEtatCpta>("/api/lmnp/rubrique/save", new RubriqueEtatCpta { idetatcpta = etat, libelle = libelle, nuordre = nuordre, cdcumul = cdcumul });
        var produits = await save("Produits", 1, "N");
        var resultat = await save("Résultat", 2, "O");
        // Charges takes order 2 while Résultat still holds it; the update below moves Résultat to
        // 3.
        var charges = await save("Charges", 2, "N");
        // Résultat is a total, so both of its detail calls pass a rubrique id; the call with 7
        // gives Produits an account line.
        await App.Post($"/api/lmnp/rubrique/detail/{charges.idrubrique}", resultat);
        await App.Post($"/api/lmnp/rubrique/detail/{produits.idrubrique}", resultat);
        await App.Post("/api/lmnp/rubrique/detail/7", produits);
        resultat.libelle = "Résultat net";
        resultat.nuordre = 3;
        await App.Post("/api/lmnp/rubrique/update", resultat);

        var list = await App.Get<List<RubriqueEtatCptaDto>>($"/api/lmnp/rubrique/list/{etat}");
        // Rubriques come back by order.
        Assert.Equal(new[] { ("Produits", 1), ("Charges", 2), ("Résultat net", 3) }, list.Select(r => (r.libelle, r.nuordre)));
        Assert.Equal(7, Assert.Single(list[0].paramRubriqueEtatCpta!).idcptecpta);
        // Sorting, then reversing the labels makes the check independent of line order; Produits
        // sorts after Charges.
        Assert.Equal(new[] { "Produits", "Charges" }, list[2].paramRubriqueEtatCpta!.Select(p => p.libellerubriq2).Order().Reverse());
        // The unfiltered list tags each rubrique with its statement's label.
        Assert.Equal("Résultat", (await App.Get<List<RubriqueEtatCptaDto>>("/api/lmnp/rubrique/list")).Single(r => r.idrubrique == produits.idrubrique).libelleetatcpta);

        // Deleting Charges also removes the line that fed it into Résultat net; deleting Produits'
        // line leaves it with no account.
        await App.Delete($"/api/lmnp/rubrique/delete/{charges.idrubrique}");
        await App.Delete($"/api/lmnp/rubrique/param/delete/{list[0].paramRubriqueEtatCpta![0].idparamrubriqetatcpta}");
        list = await App.Get<List<RubriqueEtatCptaDto>>($"/api/lmnp/rubrique/list/{etat}");
        Assert.Equal(new[] { "Produits", "Résultat net" }, list.Select(r => r.libelle));
        Assert.Empty(list[0].paramRubriqueEtatCpta!);
        // The remaining total line points at Produits.
        Assert.Equal(produits.idrubrique, Assert.Single(list[1].paramRubriqueEtatCpta!).idrubrique2);
    }
}
