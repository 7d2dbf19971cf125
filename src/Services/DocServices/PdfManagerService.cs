/*
 * Connects stored documents to the PdfDoc helpers. getFields opens the document's file under
 * DocRootPath and returns its form fields. completeForm fills the template named by the
 * QuittanceTemplatePath setting and saves the output where the given Doc's type and nomfic place
 * it. Each method creates its own PdfReader and closes it when done.
 */
using Locations_api.Dtos.DocDtos;
using Locations_api.Models.Document;
using Locations_api.Shared;
using iText.Kernel.Pdf;

namespace Locations_api.Services.DocServices;

[Service]
public class PdfManagerService
{
    private readonly DocService docService;
    private readonly IConfiguration configuration;

    public PdfManagerService(DocService docService, IConfiguration configuration)
    {
        this.docService = docService;
        this.configuration = configuration;
    }

    /// <summary>
    /// The form fields of the document's PDF, with their values and widget rectangles.
    /// </summary>
    public List<PdfField> getFields(Doc doc)
    {
        PdfReader pdfReader = new PdfReader(configuration.GetValue<string>("DocRootPath") + "/" + doc.nomfic);
        List<PdfField> fields = new PdfDoc(pdfReader, configuration).populateFields().lstfields;
        // The field list is taken before the reader is closed, so the returned objects remain
        // usable.
        pdfReader.Close();
        return fields;
    }

    public void completeForm(Doc doc,
        IDictionary<string, string> formValues)
    {
        
        //get the template
        String filepath = configuration.GetValue<string>("QuittanceTemplatePath")!;
             
        PdfReader pdfReader = new PdfReader(filepath);

        //create new doc
        //complete fields
        PdfDoc pdfDoc = new PdfDoc(pdfReader
            , configuration);

        pdfDoc.populatePages()
            .populateFields()
            ;
        
        // formValues keys are form field names; the flattened output overwrites any file at the
        // target path.
        pdfDoc.completeForm(doc, formValues);

        pdfReader.Close();
    }
}
