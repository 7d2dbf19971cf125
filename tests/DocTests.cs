/*
 * Exercises document storage over HTTP: multipart upload, download, deletion into the ".poubelle"
 * bin, PDF form fields with their rectangles, and the receipt written when a rent month is
 * validated. Each test builds its own rental through LocationTests.Rental under a distinct name.
 * Each test checks outcomes through the API, through direct queries with App.Sql and, for
 * receipts, through the generated PDF's text.
 */
using System.Diagnostics;
using System.Net.Http.Json;
using Locations_api.Dtos.DocDtos;
using Locations_api.Dtos.FinancesDtos;
using Locations_api.Models.Document;
using Locations_api.Models.Locataire;
using Xunit;

namespace Locations_api.Tests;

/// <summary>
/// Documents, PDF form fields and rent receipts, through HTTP.
/// </summary>
public class DocTests
{
    /// <summary>
    /// Posts a fixed type, version, date and description with the file and reads the new document
    /// id from the JSON body.
    /// </summary>
    private static async Task<int> Upload(byte[] content, string fileName, int idlocation, int idlocataire)
    {
        var form = new MultipartFormDataContent
        {
            { new StringContent("1"), "idtypdoc" }, { new StringContent(idlocation.ToString()), "idlocation" },
            { new StringContent(idlocataire.ToString()), "idlocataire" }, { new StringContent("1"), "iddocversion" },
            { new StringContent("2026-01-01"), "date" }, { new StringContent("Bail signé"), "description" },
            { new ByteArrayContent(content), "file", fileName }
        };
        var response = await App.Client.PostAsync("/api/doc/save", form);
        response.EnsureSuccessStatusCode();
        return await response.Content.ReadFromJsonAsync<int>();
    }

    [Fact]
    public async Task Documents_are_uploaded_downloaded_and_moved_to_the_bin()
    {
        var (id, idlocataire) = await LocationTests.Rental("Docs");
        // The bytes include 0 and 255, so the round trip must keep binary content unchanged.
        var content = new byte[] { 37, 80, 68, 70, 0, 1, 2, 255 };

        int iddoc = await Upload(content, "bail.pdf", id, idlocataire);
        var doc = await App.Get<Doc>($"/api/doc/get/{iddoc}");
        var downloaded = await App.Client.GetByteArrayAsync($"/api/doc/download/{iddoc}");

        Assert.Equal(("Docs/Docs/Bail/bail.pdf", "Bail signé"), (doc.nomfic, doc.description));
        Assert.Equal(content, downloaded);
        // With dropfile=1 the file leaves its path but its exact bytes turn up in ".poubelle", and
        // the DOC row is gone.
        await App.Delete($"/api/doc/delete/{iddoc}?dropfile=1");
        Assert.False(File.Exists(Path.Combine(App.DocRoot, doc.nomfic!)));
        Assert.Contains(Directory.GetFiles(Path.Combine(App.DocRoot, ".poubelle")), f => File.ReadAllBytes(f).SequenceEqual(content));
        // COUNT(*) comes back as a long, so the expected value must be 0L for the boxed values to
        // compare equal.
        Assert.Equal(0L, App.Sql($"SELECT COUNT(*) FROM DOC WHERE IDDOC = {iddoc}"));
    }

    [Fact]
    public async Task Pdf_fields_of_a_document_carry_their_rectangles()
    {
        var (id, idlocataire) = await LocationTests.Rental("Champs");
        // The receipt template serves as a document that carries a form.
        int iddoc = await Upload(File.ReadAllBytes(Path.Combine(App.Root, "data/docs/Quittance.pdf")), "modele.pdf", id, idlocataire);

        var fields = await App.Get<List<PdfField>>($"/api/doc/pdffields/{iddoc}");

        Assert.Equal(new[] { "ADRESSE", "MOISANNEE", "TEXTE", "DTPAIEMENT", "MTLOYER", "MTCHARGES", "LOYERCC", "DATEDUJOUR" }, fields.Select(f => f.name));
        var adresse = fields[0];
        Assert.Equal((60f, 740f, 240f, 60f), (adresse.left, adresse.top, adresse.width, adresse.height));
        // A minimal PDF with a catalog, a page tree and one page but no form, so the fields
        // endpoint must answer an empty list.
        var noForm = "%PDF-1.4\n1 0 obj<</Type/Catalog/Pages 2 0 R>>endobj\n2 0 obj<</Type/Pages/Kids[3 0 R]/Count 1>>endobj\n"
            + "3 0 obj<</Type/Page/Parent 2 0 R/MediaBox[0 0 200 200]>>endobj\ntrailer<</Root 1 0 R>>\n%%EOF";
        int plain = await Upload(System.Text.Encoding.ASCII.GetBytes(noForm), "plain.pdf", id, idlocataire);
        Assert.Empty(await App.Get<List<PdfField>>($"/api/doc/pdffields/{plain}"));
    }

    [Fact]
    public async Task Validating_a_rent_month_writes_its_receipt_only()
    {
        var (id, idlocataire) = await LocationTests.Rental("Quittance");
        // Moves the amounts' start to October 2026 so that the posted due falls on their first
        // month.
        App.Sql($"UPDATE MTPAIEMENT SET DTDEBUT = '2026-10-01' WHERE IDLOCATION = {id}");
        var due = new EcheancierDTO
        {
            date = new DateTime(2026, 10, 1), datepaiementreel = new DateTime(2026, 10, 3), idtyppaiement = 22,
            idlocation = id, idlocataire = idlocataire, mtpaiement = 812, mtecheance = 812, idpayeur = 1
        };

        await App.Post("/api/finances/echeancier/valid", due);

        // Once October is validated, no month of this tenant is still pending.
        Assert.Empty(await App.Get<List<Quittance>>($"/api/locataire/quittances/{idlocataire}"));
        Assert.Equal(202610, App.Sql($"SELECT PERIODE FROM QUITTANCE WHERE IDLOCATAIRE = {idlocataire}"));
        Assert.Equal(1L, App.Sql($"SELECT COUNT(*) FROM QUITTANCE WHERE IDLOCATAIRE = {idlocataire}"));
        Assert.Equal("Quittance/Quittance/Quittances/202610.pdf", App.Sql($"SELECT NOMFIC FROM DOC WHERE IDLOCATAIRE = {idlocataire} AND IDTYPDOC = 6 AND IDDOCVERSION = 3"));
        // Needs pdftotext on the PATH; "-" sends the text to standard output, and newlines are
        // replaced so that phrases broken across lines still match.
        var pdftotext = Process.Start(new ProcessStartInfo("pdftotext", $"\"{App.DocRoot}/Quittance/Quittance/Quittances/202610.pdf\" -") { RedirectStandardOutput = true })!;
        string text = pdftotext.StandardOutput.ReadToEnd().Replace("\n", " ");
        Assert.Contains("Octobre 2026", text);
        Assert.Contains("M. Quittance Paul", text);
        // 812 is worded as "huit cent" with no s, because the rest 12 follows, then "douze".
        Assert.Contains("huit cent douze euros", text);
        // The amount with a decimal comma, not followed by a further digit.
        Assert.Matches(@"\b812,00(?!\d)", text);

        // A receipt that can't be built, here for want of a charges line, fails the validation.
        var (other, tenant) = await LocationTests.Rental("SansCharges");
        App.Sql($"DELETE FROM LOCTYPPAIEMENT WHERE IDLOCATION = {other} AND IDTYPPAIEMENT = 24");
        App.Sql($"UPDATE MTPAIEMENT SET DTDEBUT = '2026-10-01' WHERE IDLOCATION = {other}");
        (due.idlocation, due.idlocataire, due.mtpaiement, due.mtecheance) = (other, tenant, 700, 700);
        // The second rental reuses the same due object with its own ids and amounts.
        Assert.False((await App.Client.PostAsJsonAsync("/api/finances/echeancier/valid", due)).IsSuccessStatusCode);
        Assert.Equal(0L, App.Sql($"SELECT COUNT(*) FROM QUITTANCE WHERE IDLOCATAIRE = {tenant}"));
    }

    [Fact]
    public async Task Pending_receipts_list_each_fully_paid_month_once()
    {
        var (id, idlocataire) = await LocationTests.Rental("Attente");
        // DTFIN ends the amounts in February 2026, and one payment of 1624, twice 812, covers
        // January and February, so each of those months is listed exactly once.
        App.Sql($"UPDATE MTPAIEMENT SET DTFIN = '2026-02-28' WHERE IDLOCATION = {id}");
        App.Sql($"INSERT INTO PAIEMENT (IDLOCATION, IDLOCATAIRE, IDTYPPAIEMENT, MTPAIEMENT) VALUES ({id}, {idlocataire}, 22, 1624)");

        var pending = await App.Get<List<Quittance>>($"/api/locataire/quittances/{idlocataire}");

        Assert.Equal(new[] { 20260101, 20260201 }, pending.Select(q => q.periode));
    }
}
