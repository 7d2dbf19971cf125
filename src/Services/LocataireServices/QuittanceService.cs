/*
 * Builds rent receipts as PDF documents for a tenant and records each one as a Quittance row.
 * createQuittance reads the pending receipt periods and uses the echeance as a working object
 * whose date is set per period. It collects rental, tenant and payment details from the other
 * repositories and fills a French-language template through PdfManagerService. It then saves the
 * document and a Quittance pointing to it. getQuittancesACreer exposes the same pending list
 * without creating anything.
 */
using Locations_api.Dtos.FinancesDtos;
using Locations_api.Models.Document;
using Locations_api.Models.Locataire;
using Locations_api.Repositories.LocataireRepositories;
using Locations_api.Repositories.DocRepositories;

using Locations_api.Repositories.FinancesRepositories;
using Locations_api.Services.DocServices;
using Locations_api.Services.LmnpServices.Helpers;
using System.Globalization;
using Locations_api.Repositories.LocationRepositories;
using System.Text.RegularExpressions;

using Locations_api.Shared;

namespace Locations_api.Services.LocataireServices
{
    [Locations_api.Shared.Service]
    public class QuittanceService
    {
        private readonly LocataireRepository locataireRepository;
        private readonly QuittanceRepository quittanceRepository;
        private readonly DocRepository docRepository;
        private readonly PaiementRepository paiementRepository;
        private readonly LocationRepository locationRepository;
        private readonly PdfManagerService pdfManagerService;

        public QuittanceService(LocataireRepository locataireRepository,
                                QuittanceRepository quittanceRepository,
                                DocRepository docRepository,
                                PaiementRepository paiementRepository,
                                LocationRepository locationRepository,
                                PdfManagerService pdfManagerService)
        {
            this.locataireRepository = locataireRepository;
            this.quittanceRepository = quittanceRepository;
            this.docRepository = docRepository;
            this.paiementRepository = paiementRepository;
            this.locationRepository = locationRepository;
            this.pdfManagerService = pdfManagerService;
        }

        /// <summary>
        /// Only echeances of payment type 22 produce receipts. Each pending receipt of the tenant
        /// yields one PDF document and one Quittance row. The echeance passed in is modified here,
        /// so its date ends up as the period of the last receipt handled. Once every receipt has
        /// been tried, the failures are thrown together.
        /// </summary>
        public void createQuittance(Dtos.FinancesDtos.EcheancierDTO echeance)
        {
            if (echeance.idtyppaiement == 22)
            {
                var listQuit = quittanceRepository.getListQuittanceToCreate(echeance.idlocataire);
                var errors = new List<Exception>();
                listQuit.ForEach(quit =>
                {
                    try
                    {
                        // periode must print as eight digits in yyyyMMdd form, or ParseExact
                        // throws and the catch keeps the error and moves on to the next receipt.
                        // The parsed date drives the detail lookup, file name, text and period below.
                        echeance.date = DateTime.ParseExact(quit.periode.ToString(), "yyyyMMdd", CultureInfo.InvariantCulture);
                        // The lookup uses the echeance whose date was just set, so the detail rows
                        // belong to this receipt's period.
                        List<EcheancierDTO> details = this.paiementRepository.getDetailEcheancier(echeance);
                        List<Doc> listDocs = docRepository.getList(new Doc { iddocversion = 1, idtypdoc = 6 });
                        // This return leaves only the current lambda call. With no template, every
                        // pending receipt is skipped with no error recorded.
                        if (listDocs.Count == 0)
                        {
                            return;
                        }
                        // The first matching template object is filled in and then saved as the
                        // new document, so its fields are overwritten here.
                        Models.Document.Doc doc = listDocs.First();
                        doc.idlocation = echeance.idlocation;
                        doc.idlocataire = echeance.idlocataire;
                        // Year*100+Month packs the period as yyyyMM digits. Here the value is only
                        // a bare file name for the form step; a full path replaces it before
                        // saving.
                        doc.nomfic = $"{echeance.date.Year * 100 + echeance.date.Month}.pdf";
                        int partieent = (int)Math.Truncate(echeance.mtecheance);
                        // The amount is split into whole euros and two-digit cents. For example,
                        // 650.5 gives 650 and 50, and both are spelled out through
                        // NumberToText.IntToFr. When the cents are 0, the " et ... cents" part is
                        // left out.
                        int partiedec = (int)((echeance.mtecheance * 100) % 100);

                        Models.Location.Location location = this.locationRepository.getObject(echeance.idlocation);
                        Models.Locataire.Locataire locataire = locataireRepository.getObject(echeance.idlocataire);
                        IDictionary<string, string> hash = new Dictionary<string, string>();
                        hash["ADRESSE"] = location.adresse1 + "\n" + location.adresse2 + "\n" + location.codepostal + " " + location.commune;
                        hash["MOISANNEE"] = echeance.date.ToString("MMMM yyyy", CultureInfo.CreateSpecificCulture("fr"));
                        // The month name formatted with the "fr" culture starts in lower case, so
                        // its first character is upper-cased and the rest appended unchanged.
                        hash["MOISANNEE"] = hash["MOISANNEE"].First().ToString().ToUpper() + string.Join("", hash["MOISANNEE"].Skip(1));
                        // The rental period runs from the 1st of the month to the day before the
                        // 1st of the next month, so February ends on the 28th or 29th as the year
                        // requires.
                        hash["TEXTE"] = $"Je, soussigné Marc Lefranc, propriétaire du logement désigné ci-dessus, déclare avoir reçu de {locataire.civilite} {locataire.nom} {locataire.prenom} la somme de {echeance.mtecheance.ToString()+" €"} / {NumberToText.IntToFr(partieent) + (partiedec!=0?" et "+NumberToText.IntToFr(partiedec)+" cents":"")} euros, au titre du paiement du loyer et des charges pour la période de location du {(new DateTime(echeance.date.Year, echeance.date.Month, 1)).ToString("dd/MM/yyyy")} au {(new DateTime(echeance.date.Year, echeance.date.Month, 1)).AddMonths(1).AddDays(-1).ToString("dd/MM/yyyy")} et lui en donne quittance, sous réserve de tous mes droits.".Replace("\n", "");
                        // This strips any tab, carriage return or line feed still in the text,
                        // such as ones coming from the tenant fields.
                        hash["TEXTE"] = Regex.Replace(hash["TEXTE"], @"\t|\n|\r", "");
                        
                        hash["DTPAIEMENT"] = echeance.date.ToString("dd/MM/yyyy");
                        hash["DATEDUJOUR"] = DateTime.Now.ToString("dd/MM/yyyy");
                        // First throws when the details have no row of type 23, or of type 24 on
                        // the next line. That receipt is then skipped without any document being
                        // stored, and its error thrown at the end.
                        hash["MTLOYER"] = details.First(det => det.idtyppaiement == 23).mtpaiement.ToString();
                        hash["MTCHARGES"] = details.First(det => det.idtyppaiement == 24).mtpaiement.ToString();
                        // F2 always prints two decimals, in the current culture's format, unlike
                        // the plain ToString used for rent and charges.
                        hash["LOYERCC"] = echeance.mtecheance.ToString("F2");

                        // The template document and the placeholder values go to PdfManagerService
                        // together. The keys above must match the names the form expects.
                        pdfManagerService.completeForm(doc, hash);

                        // Resetting iddoc keeps the save below from using the template's id for
                        // the new receipt document.
                        doc.iddoc = 0;
                        doc.description = "Quittance de "+echeance.date.ToString("yyyyMM");
                        doc.dtajout = DateTime.Now;
                        doc.dtdoc = DateTime.Now;
                        doc.iddocversion = 3;
                        // getPath receives the document after its rental, tenant and version
                        // fields have been changed above, so the stored path follows those values.
                        doc.nomfic = new UtilDoc().getPath(doc) + "/" + (echeance.date.Year * 100 + echeance.date.Month) + ".pdf";
                        doc.iddoc = docRepository.saveWithSequenceOrUpdate(doc).iddoc;

                        // The stored period is yyyyMM, while the pending periode read above is
                        // parsed as yyyyMMdd.
                        Quittance quittance = new Quittance
                        {
                            idlocataire = doc.idlocataire,
                            periode = echeance.date.Year * 100 + echeance.date.Month,
                            iddoc = doc.iddoc,
                            cdenvoi="N",
                        };
                        quittanceRepository.saveWithSequenceOrUpdate(quittance);
                    }
                    catch (Exception e)
                    {
                        // Any failure of this receipt is kept here, whether parsing, lookup, form
                        // filling or saving. Receipts already saved stay saved, and the loop goes
                        // on.
                        errors.Add(e);
                    }
                });
                if (errors.Count > 0)
                {
                    throw new AggregateException(errors);
                }
            }
        }

        /// <summary>
        /// The same pending list that createQuittance works through, read without creating
        /// documents.
        /// </summary>
        public List<Quittance> getQuittancesACreer(int idLocataire)
        {
            return quittanceRepository.getListQuittanceToCreate(idLocataire);
        }
    }
}
