/*
 * Handles RglCpta entries: listing them for a rental, with or without a payment type filter, plus
 * saving, deleting and a balance. All of it goes through RglCptaService.
 */
using Locations_api.Dtos.LmnpDtos;
using Locations_api.Models.Finances;
using Locations_api.Services.LmnpServices;
using Microsoft.AspNetCore.Mvc;

namespace Locations_api.Controllers.LmnpControllers;

[ApiController]
[Route("[controller]")]
public class RglCptaController : ControllerBase
{
    private readonly RglCptaService rglCptaService;

    public RglCptaController(RglCptaService rglCptaService)
    {
        this.rglCptaService = rglCptaService;
    }

    [HttpGet]
    [Route("/api/lmnp/rglcpta/list/{idlocation}")]
    public List<RglCptaDto> getList(int idlocation)
    {
        return rglCptaService.getList(idlocation);
    }

    [HttpGet]
    [Route("/api/lmnp/rglcpta/list/{idlocation}/{idtyppaiement}")]
    public List<RglCptaDto> getList(int idlocation, int idtyppaiement)
    {
        // This overloads getList above. Endpoints are matched by route template, so the two C#
        // methods coexist as separate endpoints, and each calls the matching service overload.
        return rglCptaService.getList(idlocation, idtyppaiement);
    }

    [HttpPost]
    [Route("/api/lmnp/rglcpta/save")]
    public RglCpta saveRglCpta([FromBody] RglCpta rglCpta)
    {
        return rglCptaService.saveRglCpta(rglCpta);
    }

    [HttpDelete]
    [Route("/api/lmnp/rglcpta/delete/{idrglcpta}")]
    public void deleteRglCpta(int idrglcpta)
    {
        rglCptaService.deleteRglCpta(idrglcpta);
    }

    [HttpGet]
    [Route("/api/lmnp/rglcpta/balance")]
    public List<BalanceCptaDto> getBalance()
    {
        // Unlike the EtatCpta balance, this route takes no rental or year.
        return rglCptaService.getBalance();
    }
}
