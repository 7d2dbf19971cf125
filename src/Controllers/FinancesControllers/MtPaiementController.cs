/*
 * Handles payment amounts of a rental: listing them all or per payment type, and listing the
 * payment types and the Pcite items. It also saves or deletes single amounts, all through
 * MtPaiementService.
 */
using Locations_api.Models.Finances;
using Locations_api.Services.FinancesServices;
using Microsoft.AspNetCore.Mvc;

namespace Locations_api.Controllers.FinancesControllers;

[ApiController]
[Route("[controller]")]
public class MtPaiementController : ControllerBase
{
    private readonly MtPaiementService mtPaiementService;

    public MtPaiementController(MtPaiementService mtPaiementService)
    {
        this.mtPaiementService = mtPaiementService;
    }

    [HttpGet]
    [Route("/api/finances/mtpaiement/list/{idlocation}")]
    public List<MtPaiement> getList(int idlocation)
    {
        return mtPaiementService.getList(idlocation);
    }

    [HttpGet]
    [Route("/api/finances/mtpaiement/typpaiement/{idlocation}")]
    public List<TypPaiement> getListTypPaiement(int idlocation)
    {
        return mtPaiementService.getListTypPaiement(idlocation);
    }

    [HttpGet]
    [Route("/api/finances/mtpaiement/pcite")]
    public IEnumerable<Pcite> getListPcite()
    {
        return mtPaiementService.getListPcite();
    }

    /// <summary>
    /// Both list routes share the /list/{idlocation} prefix, and this one matches only when a
    /// second segment is present. A non-numeric segment still matches the template but fails int
    /// binding, which [ApiController] answers with a 400.
    /// </summary>
    [HttpGet]
    [Route("/api/finances/mtpaiement/list/{idlocation}/{idtyppaiement}")]
    public List<MtPaiement> getListMtPaiement(int idlocation, int idtyppaiement)
    {
        return mtPaiementService.getListMtPaiement(idlocation, idtyppaiement);
    }

    [HttpPost]
    [Route("/api/finances/mtpaiement/save")]
    public MtPaiement saveMtPaiement([FromBody] MtPaiement mtPaiement)
    {
        return mtPaiementService.saveMtPaiement(mtPaiement);
    }

    [HttpDelete]
    [Route("/api/finances/mtpaiement/delete/{idmtpaiement}")]
    public void deleteMtPaiement(int idmtpaiement)
    {
        mtPaiementService.deleteMtPaiement(idmtpaiement);
    }
}
