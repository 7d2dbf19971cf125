/*
 * List, save and delete endpoints for CpteCpta records, each a direct call into CpteCptaService.
 * Save returns an int from the service, not the saved record.
 */
using Locations_api.Models.Finances;
using Locations_api.Services.LmnpServices;
using Microsoft.AspNetCore.Mvc;

namespace Locations_api.Controllers.LmnpControllers;

[ApiController]
[Route("[controller]")]
public class CpteCptaController : ControllerBase
{
    private readonly CpteCptaService cpteCptaService;

    public CpteCptaController(CpteCptaService cpteCptaService)
    {
        this.cpteCptaService = cpteCptaService;
    }

    [HttpGet]
    [Route("/api/lmnp/cptecpta/list")]
    public List<CpteCpta> getList()
    {
        return cpteCptaService.getList();
    }

    [HttpPost]
    [Route("/api/lmnp/cptecpta/save")]
    public int save([FromBody] CpteCpta cpteCpta)
    {
        return cpteCptaService.save(cpteCpta);
    }

    [HttpDelete]
    [Route("/api/lmnp/cptecpta/delete/{idcptecpta}")]
    public void deleteCpteCpta(int idcptecpta)
    {
        cpteCptaService.deleteCpteCpta(idcptecpta);
    }
}
