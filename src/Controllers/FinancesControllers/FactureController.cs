/*
 * Handles invoices for one rental: list, fetch, save, and delete either the invoice or only its
 * attached document. It also serves a yearly tax summary, all forwarded to FactureService.
 */
using Locations_api.Models.Finances;
using Locations_api.Services.FinancesServices;
using Microsoft.AspNetCore.Mvc;

namespace Locations_api.Controllers.FinancesControllers;

[ApiController]
[Route("[controller]")]
public class FactureController : ControllerBase
{
    private readonly FactureService factureService;

    public FactureController(FactureService factureService)
    {
        this.factureService = factureService;
    }

    [HttpGet]
    [Route("/api/finances/facture/list/{idlocation}")]
    public List<Facture> getList(int idlocation)
    {
        return factureService.getList(idlocation);
    }

    [HttpGet]
    [Route("/api/finances/facture/get/{idfacture}")]
    public Facture get(int idfacture)
    {
        return factureService.get(idfacture);
    }

    [HttpPost]
    [Route("/api/finances/facture/save")]
    public int save([FromBody] Facture facture)
    {
        return factureService.save(facture);
    }

    [HttpDelete]
    [Route("/api/finances/facture/delete/{idfacture}")]
    public void delete(int idfacture)
    {
        factureService.delete(idfacture);
    }

    [HttpDelete]
    [Route("/api/finances/facture/deletedoc/{idfacture}")]
    public void deleteDoc(int idfacture)
    {
        // This is separate from delete above. This route calls the service's deleteDoc on the
        // invoice id, while /delete/ removes the invoice through delete.
        factureService.deleteDoc(idfacture);
    }

    [HttpGet]
    [Route("/api/finances/facture/impots")]
    public List<ImpotsDto> getImpots()
    {
        // Takes no rental id, unlike the list route. Each ImpotsDto row carries a year and an
        // amount.
        return factureService.getImpots();
    }
}
