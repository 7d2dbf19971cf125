/*
 * Exercises the finance and reporting endpoints over HTTP: schedule, loans, invoices, amounts,
 * payments, CAF statements, payment types and reports. Most tests start from a rental made by
 * LocationTests.Rental and then shape its rows with App.Sql. Assertions read results back through
 * the API and, where the API gives no view, straight from the tables. The rent type 22 splits into
 * types 23 and 24 for 700 and 112.
 */
using Locations_api.Dtos.FinancesDtos;
using Locations_api.Dtos.PaiementDtos;
using Locations_api.Dtos.ReportingDtos;
using Locations_api.Models.Finances;
using Locations_api.Models.Location;
using Xunit;

namespace Locations_api.Tests;

/// <summary>
/// Schedule, loans, invoices, amounts, payments, CAF statements, payment types and reports,
/// through HTTP.
/// </summary>
public class FinancesTests
{
    [Fact]
    public async Task Schedule_lists_dues_details_one_and_validates_it()
    {
        var (id, idlocataire) = await LocationTests.Rental("Echeance");
        App.Sql($"UPDATE MTPAIEMENT SET DTDEBUT = '2026-11-01' WHERE IDLOCATION = {id}");
        // Filters the schedule to this rental and projects month, type, label, amount due and
        // amount still to pay; it runs again after validation.
        var dues = async () => (await App.Get<List<EcheancierDTO>>("/api/finances/echeancier")).Where(e => e.idlocation == id).Select(e => (e.date.Month, e.idtyppaiement, e.libelletyppaiement, e.mtecheance, e.mtpaiement));

        var before = await dues();
        // Asks for the November rent's detail, which breaks type 22 into its parts.
        var detail = await App.Get<List<EcheancierDTO>>($"/api/finances/echeancier/detail?date=2026-11-01&idlocation={id}&idtyppaiement=22");
        await App.Post("/api/finances/echeancier/valid", new EcheancierDTO
        {
            date = new DateTime(2026, 11, 1), datepaiementreel = new DateTime(2026, 11, 5), idtyppaiement = 22,
            idlocation = id, idlocataire = idlocataire, idemprunt = 0, mtpaiement = 812, idpayeur = 1
        });

        // Before validation, both months show the full 812 still to pay.
        Assert.Equal(new[] { (11, 22, "Loyer", 812m, 812m), (12, 22, "Loyer", 812m, 812m) }, before);
        Assert.Equal(new[] { (23, 700m), (24, 112m) }, detail.Select(d => (d.idtyppaiement, d.mtecheance)).OrderBy(d => d.Item1));
        // The payment is stored with the real payment date taken from datepaiementreel.
        Assert.Equal(812m, App.Sql($"SELECT MTPAIEMENT FROM PAIEMENT WHERE IDLOCATION = {id} AND IDTYPPAIEMENT = 22 AND DTPAIEMENTREEL = '2026-11-05'"));
        // Paying 812 brings November's remaining amount to 0 and leaves December unchanged.
        Assert.Equal(new[] { (11, 22, "Loyer", 812m, 0m), (12, 22, "Loyer", 812m, 812m) }, await dues());
    }

    [Fact]
    public async Task Loans_are_saved_scheduled_linked_and_deleted()
    {
        var (id, _) = await LocationTests.Rental("Emprunt");
        int idbq = App.Id("INSERT INTO BQ (LIBELLE) VALUES ('Crédit Mutuel')");
        int idcptebq = App.Id($"INSERT INTO CPTEBANQUE (IDBQ, LIBELLEMNEMO) VALUES ({idbq}, 'Courant')");
        // The asserted figures match a constant payment at 1 % a month: 1200 × 0.01 / (1 −
        // 1.01^−12) ≈ 106.62, of which the first interest is 1200 × 0.01 = 12 and the principal is
        // 94.62.
        var loan = await App.Post<Emprunt>("/api/finances/emprunt/save", new Emprunt
        {
            idcptebq = idcptebq, mtemprunt = 1200, duree = 12, txemprunt = 12, dtpremech = new DateTime(2025, 1, 10)
        });
        await App.Post("/api/finances/emprunt/locations/save", new[] { new LocEmprunt { idlocation = id, idemprunt = loan.idemprunt, txrepart = 100 } });
        // Attaches types 27 and 28 under type 26 for this rental, so that the loan detail splits
        // into those two lines.
        App.Sql($"INSERT INTO LOCTYPPAIEMENT VALUES (27, 26, {id}), (28, 26, {id})");
        var owed = async (string date) => (await App.Get<List<EcheancierDTO>>($"/api/finances/echeancier/detail?date={date}&idlocation={id}&idtyppaiement=26")).Select(d => (d.idtyppaiement, d.mtpaiement)).Order();
        Assert.Equal(new[] { (27, 94.62m), (28, 12m) }, await owed("2025-01-10"));
        // Paying only type 27 clears that line and leaves the 12 of type 28 owed.
        await App.Post("/api/finances/echeancier/valid", new EcheancierDTO { date = new DateTime(2025, 1, 10), idtyppaiement = 27, idlocation = id, idemprunt = loan.idemprunt, mtpaiement = 94.62m });
        Assert.Equal(new[] { (27, 0m), (28, 12m) }, await owed("2025-01-10"));
        Assert.Equal(new[] { (27, 95.56m), (28, 11.05m) }, await owed("2025-02-10"));

        var listed = (await App.Get<List<EmpruntDto>>("/api/finances/emprunt/list")).Single(e => e.idemprunt == loan.idemprunt);
        var schedule = await App.Get<List<Mensualite>>($"/api/finances/emprunt/echeancier/{loan.idemprunt}");
        var links = await App.Get<List<LocEmpruntDto>>($"/api/finances/emprunt/locations/{loan.idemprunt}");

        Assert.Equal(("Crédit Mutuel", "Courant"), (listed.libellebanque, listed.libellecptebq));
        Assert.Equal(12, schedule.Count);
        Assert.Equal((94.62m, 12m, new DateTime(2025, 1, 10)), (schedule[0].kamorti, schedule[0].interets, schedule[0].dtech));
        // Every one of the 12 monthly rows adds up to the same 106.62.
        Assert.All(schedule, m => Assert.Equal(106.62m, m.kamorti + m.interets));
        Assert.Equal("Emprunt", Assert.Single(links).libellemnemo);

        await App.Delete($"/api/finances/emprunt/locations/delete/{links[0].idlocemprunt}");
        Assert.Empty(await App.Get<List<LocEmpruntDto>>($"/api/finances/emprunt/locations/{loan.idemprunt}"));
        // Relinks the loan so that deleting the loan itself must remove its LOCEMPRUNT rows.
        await App.Post("/api/finances/emprunt/locations/save", new[] { new LocEmprunt { idlocation = id, idemprunt = loan.idemprunt } });
        await App.Delete($"/api/finances/emprunt/delete/{loan.idemprunt}");
        Assert.Equal(0L, App.Sql($"SELECT COUNT(*) FROM LOCEMPRUNT WHERE IDEMPRUNT = {loan.idemprunt}"));
        Assert.DoesNotContain(await App.Get<List<EmpruntDto>>("/api/finances/emprunt/list"), e => e.idemprunt == loan.idemprunt);
    }

    [Fact]
    public async Task Invoices_are_saved_read_totalled_and_lose_their_document()
    {
        var (id, _) = await LocationTests.Rental("Facture");
        int iddoc = App.Id("INSERT INTO DOC (IDTYPDOC, NOMFIC) VALUES (1, 'facture.pdf')");
        int other = App.Id("INSERT INTO DOC (IDTYPDOC, NOMFIC) VALUES (1, 'autre.pdf')");
        // One invoice falls in the current year and one in the year before, so the yearly totals
        // must hold both years.
        int year = DateTime.Now.Year;
        int withDoc = await App.Post<int>("/api/finances/facture/save", new Facture { idlocation = id, enseigne = "Leroy", date = new DateTime(year, 3, 10), mtfacture = 250, mtfacturereel = 240, iddoc = iddoc });
        int shared = await App.Post<int>("/api/finances/facture/save", new Facture { idlocation = id, enseigne = "Ikea", date = new DateTime(year - 1, 6, 10), mtfacture = 500, mtfacturereel = 480, iddoc = other });
        var totals = await App.Get<List<ImpotsDto>>("/api/finances/facture/impots");

        // Only the document goes; the invoice stays and its iddoc becomes null, while the other
        // invoice keeps its own document.
        await App.Delete($"/api/finances/facture/deletedoc/{withDoc}");

        Assert.Equal(new[] { withDoc, shared }, (await App.Get<List<Facture>>($"/api/finances/facture/list/{id}")).Select(f => f.idfacture));
        Assert.Null((await App.Get<Facture>($"/api/finances/facture/get/{withDoc}")).iddoc);
        Assert.Equal(other, (await App.Get<Facture>($"/api/finances/facture/get/{shared}")).iddoc);
        Assert.Equal(0L, App.Sql($"SELECT COUNT(*) FROM DOC WHERE IDDOC = {iddoc}"));
        // The lower bound allows for invoices from other tests in the same database and year.
        Assert.True(totals.Single(t => t.annee == year).montant >= 240);
        Assert.Contains(totals, t => t.annee == year - 1);
        await App.Delete($"/api/finances/facture/delete/{shared}");
        Assert.Single(await App.Get<List<Facture>>($"/api/finances/facture/list/{id}"));
    }

    [Fact]
    public async Task Amounts_are_listed_by_type_saved_and_deleted()
    {
        var (id, idlocataire) = await LocationTests.Rental("Montant");

        var saved = await App.Post<MtPaiement>("/api/finances/mtpaiement/save", new MtPaiement
        {
            idtyppaiement = 24, idlocation = id, dtdebut = new DateTime(2027, 1, 1), pcite = "M", jourech = 1, mtpaiement = 120, idlocataire = idlocataire
        });

        // The saved amount joins the amounts the rental already has, three in all.
        Assert.Equal(3, (await App.Get<List<MtPaiement>>($"/api/finances/mtpaiement/list/{id}")).Count);
        Assert.Equal(22, Assert.Single(await App.Get<List<TypPaiement>>($"/api/finances/mtpaiement/typpaiement/{id}")).idtyppaiement);
        Assert.Equal(12, (await App.Get<List<Pcite>>("/api/finances/mtpaiement/pcite")).Count(p => p.idpcite == "M"));
        // The rental's existing 112 and the new 120 for type 24.
        Assert.Equal(new[] { 112m, 120m }, (await App.Get<List<MtPaiement>>($"/api/finances/mtpaiement/list/{id}/24")).Select(m => m.mtpaiement));
        await App.Delete($"/api/finances/mtpaiement/delete/{saved.idmtpaiement}");
        Assert.Single(await App.Get<List<MtPaiement>>($"/api/finances/mtpaiement/list/{id}/24"));
    }

    [Fact]
    public async Task Payments_of_a_property_carry_type_and_tenant()
    {
        var (id, idlocataire) = await LocationTests.Rental("Paiement");
        App.Sql($"INSERT INTO PAIEMENT (IDLOCATION, IDLOCATAIRE, IDTYPPAIEMENT, MTPAIEMENT) VALUES ({id}, {idlocataire}, 22, 812)");

        var payment = Assert.Single(await App.Get<List<PaiementDto>>($"/api/finances/paiement/list/{id}"));

        // The tenant label pairs the rental's name with the first name.
        Assert.Equal(("Loyer", "Paiement Paul", 812m), (payment.libelletyppaiement, payment.libellelocataire, payment.mtpaiement));
    }

    [Fact]
    public async Task CAF_statements_are_saved_with_their_payments_and_listed()
    {
        var (id, idlocataire) = await LocationTests.Rental("Caf");

        // A statement with one payment line; the saved answer carries the ids of the statement and
        // the payment.
        var saved = await App.Post<ReleveCafDto>("/api/finances/relevecaf/save", new ReleveCafDto
        {
            dtrelevecaf = new DateTime(2026, 11, 5),
            listPaiementReleveCaf = new() { new PaiementReleveCafDto { idlocataire = idlocataire, mtpaiement = 250 } }
        });
        var listed = (await App.Get<List<ReleveCafDto>>("/api/finances/relevecaf/list")).Single(r => r.idrelevecaf == saved.idrelevecaf);

        Assert.NotEqual(0, saved.idrelevecaf);
        // The statement's total and line count come from its single 250 line.
        Assert.Equal((250m, 1), (listed.mtreleve, listed.nblignes));
        Assert.Equal(saved.listPaiementReleveCaf[0].idpaiement, Assert.Single(listed.listPaiementReleveCaf).idpaiement);
        // The generated payment carries payer 1, and its location comes from the tenant.
        Assert.Equal(1, App.Id($"SELECT IDPAYEUR FROM PAIEMENT WHERE IDPAIEMENT = {saved.listPaiementReleveCaf[0].idpaiement}"));
        Assert.Equal(id, App.Id($"SELECT IDLOCATION FROM PAIEMENT WHERE IDPAIEMENT = {saved.listPaiementReleveCaf[0].idpaiement}"));
        Assert.Contains(await App.Get<List<LocataireReleveCaf>>("/api/finances/relevecaf/locataires"), l => l.idlocataire == idlocataire && l.libellemnemo == "Dernier relevé");
    }

    [Fact]
    public async Task Payment_types_are_added_attached_grouped_and_detached()
    {
        var (id, _) = await LocationTests.Rental("Types");

        // Linked to itself as its own origin, the new type becomes a main type for the rental,
        // beside 22.
        var type = await App.Post<TypPaiement>("/api/finances/typpaiement/save", new TypPaiement { libelle = "Taxe foncière", coefmulti = -1 });
        await App.Post("/api/finances/typpaiement/loc/save", new LocTypPaiement { idtyppaiement = type.idtyppaiement, idtyppaiementorig = type.idtyppaiement, idlocation = id });

        Assert.Contains(await App.Get<List<TypPaiement>>("/api/finances/typpaiement/list"), t => t.idtyppaiement == type.idtyppaiement);
        Assert.Equal(new[] { 22, type.idtyppaiement }, (await App.Get<List<TypPaiement>>($"/api/finances/typpaiement/mainlist/{id}")).Select(t => t.idtyppaiement).Order());
        var groups = await App.Get<List<LocTypPaiementDto>>($"/api/finances/typpaiement/loc/list/{id}");
        // The rent group holds 22 with its parts 23 and 24.
        Assert.Equal(new[] { 22, 23, 24 }, groups.Single(g => g.idtyppaiement == 22).typpaiement.Select(t => t.idtyppaiement));

        // deletedetail removes only 24 from the rent group, while delete removes the new type
        // entirely, which leaves one group of 22 and 23.
        await App.Delete($"/api/finances/typpaiement/loc/deletedetail/{id}/24");
        await App.Delete($"/api/finances/typpaiement/loc/delete/{id}/{type.idtyppaiement}");
        var left = Assert.Single(await App.Get<List<LocTypPaiementDto>>($"/api/finances/typpaiement/loc/list/{id}"));
        Assert.Equal(new[] { 22, 23 }, left.typpaiement.Select(t => t.idtyppaiement));
    }

    [Fact]
    public async Task Reports_sum_spending_income_cash_flow_result_and_yearly_rate()
    {
        // A rental with no tenant and dates in 2079 and 2080, so that the report rows are easy to
        // tell apart.
        var location = await App.Post<Location>("/api/location/save", new Location { libellemnemo = "Stats", mtapport = 1000 });
        int id = location.idLocation;
        App.Sql($@"INSERT INTO PAIEMENT (IDLOCATION, IDTYPPAIEMENT, DTPAIEMENT, DTPAIEMENTREEL, MTPAIEMENT, CDFICTIF)
            VALUES ({id}, 22, '2079-01-01', '2079-01-03', 1000, 0), ({id}, 22, '2080-01-01', '2080-01-03', 310, 0)");
        App.Sql($"INSERT INTO FACTURE (IDLOCATION, DATE, MTFACTURE) VALUES ({id}, '2080-02-01', 100)");

        var spending = await App.Get<List<DepensesRecettesChartDto>>($"/api/reporting/depensesrecettes/{id}");
        var cash = await App.Get<List<CashFlowDto>>($"/api/reporting/cashflow/{id}");
        var result = await App.Get<List<HistoLinearChartDto>>($"/api/reporting/resultat/{id}");
        var van = await App.Get<List<HistoLinearChartDto>>($"/api/reporting/van/{id}");

        // Rent sums 1000 + 310 = 1310, invoices 100, and the contribution is the location's
        // MTAPPORT of 1000.
        Assert.Equal(new[] { ("Loyer", 1310m), ("Factures divers", 100m), ("Apport", 1000m) }, spending.Select(s => (s.typpaiement, s.mtpaiement)));
        Assert.Equal(new[] { ("2079/01", 1000m), ("2080/01", 310m) }, cash.Select(c => (c.date, c.montant)));
        // The result accumulates month by month: 1000, then 1000 + 310 = 1310, then 1310 − 100 =
        // 1210.
        Assert.Equal(new[] { ("207901", 1000m), ("208001", 1310m), ("208002", 1210m) }, result.Select(r => (r.date, r.montant)));
        Assert.Equal(new[] { ("2079", 1000m, 0.0), ("2080", 1210m, 10.0) }, van.Select(v => (v.date, v.montant, v.taux)));
        App.Sql($"UPDATE LOCATION SET MTAPPORT = 25000 WHERE IDLOCATION = {id}");
        // The contribution follows MTAPPORT as it stands when the report is read.
        Assert.Equal(25000m, (await App.Get<List<DepensesRecettesChartDto>>($"/api/reporting/depensesrecettes/{id}")).Single(s => s.typpaiement == "Apport").mtpaiement);
    }
}
