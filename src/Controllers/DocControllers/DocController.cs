/*
 * Gives HTTP access to stored documents: reading a document's record, downloading its file,
 * uploading through a form, and deletion. All of it is delegated to DocService.
 */
using Locations_api.Models.Document;
using Locations_api.Services.DocServices;
using Microsoft.AspNetCore.Mvc;

namespace Locations_api.Controllers.DocControllers;

[ApiController]
[Route("[controller]")]
public class DocController : ControllerBase
{
    private readonly DocService docService;

    public DocController(DocService docService)
    {
        this.docService = docService;
    }

    [HttpGet]
    [Route("/api/doc/get/{iddoc}")]
    public Doc get(int iddoc)
    {
        return docService.get(iddoc);
    }

    [HttpGet]
    [Route("/api/doc/download/{iddoc}")]
    public IActionResult download(int iddoc)
    {
        var stream = docService.getMemoryStream(iddoc);
        // A null stream from the service becomes a 404. Otherwise the whole buffer is copied to a
        // byte array and sent as generic binary content, with no download file name set.
        return stream == null ? NotFound() : File(stream.ToArray(), "application/octet-stream");
    }

    [HttpPost]
    [Route("/api/doc/save")]
    public int save([FromForm] DocDto docDto)
    {
        return docService.save(docDto);
    }

    [HttpDelete]
    [Route("/api/doc/delete/{iddoc}")]
    public void deleteDoc(int iddoc, [FromQuery] int dropfile = 0)
    {
        docService.deleteDoc(iddoc, dropfile);
    }
}
