/*
 * Lists the form fields of a stored PDF. It first loads the document record through DocService,
 * then hands that record to PdfManagerService, which is why both services are injected.
 */
using Locations_api.Dtos.DocDtos;
using Locations_api.Services.DocServices;
using Microsoft.AspNetCore.Mvc;

namespace Locations_api.Controllers.DocControllers;

[ApiController]
[Route("[controller]")]
public class PdfManagerController : ControllerBase
{
    private readonly PdfManagerService pdfManagerService;
    private readonly DocService docService;

    public PdfManagerController(PdfManagerService pdfManagerService, DocService docService)
    {
        this.pdfManagerService = pdfManagerService;
        this.docService = docService;
    }

    [HttpGet]
    [Route("/api/doc/pdffields/{iddoc}")]
    public List<PdfField> getFields(int iddoc)
    {
        return pdfManagerService.getFields(docService.get(iddoc));
    }
}
