// Stand-in for iText 7 (iText.Forms and iText.Forms.Fields), which no registry here serves: only
// the members that the program calls, handing the form work to iTextSharp.LGPLv2.Core's AcroFields.
using iText.Forms.Fields;
using iText.Kernel.Pdf;
using iText.Kernel.Pdf.Annot;
using Sharp = iTextSharp.text.pdf;

namespace iText.Forms
{
    public class PdfAcroForm
    {
        private readonly PdfDocument document;
        private readonly Sharp.AcroFields fields;

        private PdfAcroForm(PdfDocument document)
        {
            this.document = document;
            fields = document.stamper?.AcroFields ?? document.reader.reader.AcroFields;
        }

        /// <summary>
        /// Null when the PDF has no form and createIfNotExist is false.
        /// </summary>
        public static PdfAcroForm? GetAcroForm(PdfDocument document, bool createIfNotExist)
        {
            if (!createIfNotExist && document.reader.reader.AcroForm == null)
            {
                return null;
            }
            return document.acroForm ??= new PdfAcroForm(document);
        }

        public IDictionary<string, PdfFormField> GetAllFormFields()
        {
            return fields.Fields.Keys.ToDictionary(name => name, name => new PdfFormField(fields, name));
        }

        /// <summary>
        /// The fields become plain page content when the document is closed.
        /// </summary>
        public void FlattenFields()
        {
            if (document.stamper != null)
            {
                document.stamper.FormFlattening = true;
            }
        }
    }
}

namespace iText.Forms.Fields
{
    public class PdfFormField
    {
        private readonly Sharp.AcroFields fields;
        private readonly string name;

        internal PdfFormField(Sharp.AcroFields fields, string name)
        {
            this.fields = fields;
            this.name = name;
        }

        public IList<PdfWidgetAnnotation> GetWidgets()
        {
            // Five numbers a widget: page, llx, lly, urx, ury.
            var positions = fields.GetFieldPositions(name);
            return Enumerable.Range(0, positions.Length / 5)
                .Select(i => new PdfWidgetAnnotation(new PdfArray(positions.Skip(i * 5 + 1).Take(4).ToArray())))
                .ToList();
        }

        public string GetValueAsString()
        {
            return fields.GetField(name) ?? "";
        }

        public PdfFormField SetValue(string value)
        {
            fields.SetField(name, value);
            return this;
        }
    }
}
