/*
 * Exposes bank and bank account data over HTTP. Each action passes its route value or JSON body
 * straight to the injected BanqueService and returns that service's result as the response.
 */
using Locations_api.Dtos.BanqueDtos;
using Locations_api.Models.Banque;
using Locations_api.Services.Banque;
using Microsoft.AspNetCore.Mvc;

namespace Locations_api.Controllers.BanqueControllers;

[ApiController]
[Route("[controller]")]
public class BanqueController : ControllerBase
{
    private readonly BanqueService banqueService;

    public BanqueController(BanqueService banqueService)
    {
        this.banqueService = banqueService;
    }

    /// <summary>
    /// The route starts with a slash, so ASP.NET Core does not combine it with the class-level
    /// [controller] template. This action answers only at the path given here, and the same holds
    /// for every action in these controllers.
    /// </summary>
    [HttpGet]
    [Route("/api/banque/list")]
    public List<Bq> getList()
    {
        return banqueService.getList();
    }

    [HttpGet]
    [Route("/api/banque/comptes/{idbq}")]
    public List<CpteBanque> getListCpte(int idbq)
    {
        return banqueService.getListCpte(idbq);
    }

    [HttpGet]
    [Route("/api/banque/listwithcomptes")]
    public List<BanqueDto> getListCpteBanqueWithCpteBq()
    {
        return banqueService.getListCpteBanqueWithCpteBq();
    }

    [HttpPost]
    [Route("/api/banque/save")]
    public Bq saveBanque([FromBody] Bq banque)
    {
        return banqueService.saveBanque(banque);
    }

    [HttpPost]
    [Route("/api/banque/compte/save")]
    public CpteBanque saveCpteBanque([FromBody] CpteBanque cpteBanque)
    {
        return banqueService.saveCpteBanque(cpteBanque);
    }

    [HttpDelete]
    [Route("/api/banque/compte/delete/{idcptebq}")]
    public void deleteCpteBanque(int idcptebq)
    {
        banqueService.deleteCpteBanque(idcptebq);
    }
}
