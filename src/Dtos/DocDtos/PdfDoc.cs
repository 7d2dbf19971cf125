/*
 * Reads and fills AcroForm PDFs through iText, using a PdfReader that the caller creates and
 * closes. populateFields records each form field with its value and the box of its first widget.
 * completeForm sets the matching values, flattens the form and writes the bytes under the
 * DocRootPath setting, in a folder that UtilDoc builds from the Doc.
 */
using Locations_api.Models.Document;
using Locations_api.Services.DocServices;
using iText.Forms;
using iText.Forms.Fields;
using iText.Kernel.Pdf;
using iText.Kernel.Pdf.Annot;

namespace Locations_api.Dtos.DocDtos;

public class PdfDoc : Doc
{
    private readonly PdfReader pdfReader;
    private readonly IConfiguration configuration;
    public string email { get; set; }
    public List<PdfPage> lstpages { get; set; }
    public List<PdfField> lstfields { get; set; }
    public DateTime dtcreation { get; set; }

    public PdfDoc(PdfReader pdfReader, IConfiguration configuration)
    {
        lstpages = new List<PdfPage>();
        lstfields = new List<PdfField>();
        this.pdfReader = pdfReader;
        this.configuration = configuration;
    }

    public PdfDoc populatePages()
    {
        // Returns the instance unchanged, so it can sit in a call chain.
        return this;
    }

    //populate fields on pdfdoc
    public PdfDoc populateFields()
    {
        PdfDocument pdfDocument =  new PdfDocument(pdfReader);
        // Passing false creates no form, so a PDF without one yields null and the field list stays
        // empty.
        PdfAcroForm acroform = PdfAcroForm.GetAcroForm(pdfDocument, false);
        if (acroform == null)
        {
            return this;
        }

        foreach (var field in acroform.GetAllFormFields())
        {
            PdfWidgetAnnotation widget = field.Value.GetWidgets()[0];
            PdfArray rect = widget.GetRectangle();
            // [llx, lly, urx, ury] in points from the page's lower left corner: top is the upper edge.
            float[] r = rect.ToFloatArray();
            // A rectangle of [100, 700, 300, 720] gives left 100, top 720, width 200 and height
            // 20; every field is recorded with type text.
            lstfields.Add(new PdfField
            {
                key = field.Key, name = field.Key, type = "text", value = field.Value.GetValueAsString(),
                left = r[0], top = r[3], width = r[2] - r[0], height = r[3] - r[1]
            });
        }

        return this;
    }

    public void completeForm(
        Doc doc,
        IDictionary<string, string> formValues)
    {

        using (MemoryStream outputStream = new MemoryStream())
        {
            PdfWriter writer = new PdfWriter(outputStream);
            // Reader plus writer applies the changes to a copy in outputStream and leaves the
            // source file as it is.
            PdfDocument pdfDocument =  new PdfDocument(pdfReader, writer);

            PdfAcroForm form = PdfAcroForm.GetAcroForm(pdfDocument, true);

            // values : To modify an existing form field value or to set a new value,
            // this method should be called before close.
            IDictionary<string, PdfFormField> fields =
            form.GetAllFormFields();
           
            foreach (string name in fields.Keys)
            {
               
                 // Names in formValues that match no field are ignored; fields missing from
                 // formValues keep their template value.
                 if (formValues.ContainsKey(name))
                 {
                     fields[name].SetValue(formValues[name]);
                 }
            }
            
            // Flattening turns the fields into static page content. Close must run before ToArray
            // so that the whole document is in the stream.
            form.FlattenFields();
            pdfDocument.Close();
            
            byte[] byteData = outputStream.ToArray();
            var DocRootPath = configuration.GetValue<string>("DocRootPath");

            var folder = DocRootPath + "/" + new UtilDoc().getPath(doc);
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
            // Any existing file with the same name in that folder is replaced.
            File.WriteAllBytes(folder + "/" + doc.nomfic, byteData);
        }
    }
}
