/*
 * Read-only accounting statements for a rental and a year: the EtatCpta list, a general ledger,
 * and a balance. It also gives the lines of one statement and the years the service reports for a
 * rental.
 */
using Locations_api.Dtos.LmnpDtos;
using Locations_api.Models.Finances;
using Locations_api.Services.LmnpServices;
using Microsoft.AspNetCore.Mvc;

namespace Locations_api.Controllers.LmnpControllers;

[ApiController]
[Route("[controller]")]
public class EtatCptaController : ControllerBase
{
    private readonly EtatCptaService etatCptaService;

    public EtatCptaController(EtatCptaService etatCptaService)
    {
        this.etatCptaService = etatCptaService;
    }

    [HttpGet]
    [Route("/api/lmnp/etat/list")]
    public List<EtatCpta> getList()
    {
        return etatCptaService.getList();
    }

    [HttpGet]
    [Route("/api/lmnp/etat/grandlivre/{idlocation}/{annee}")]
    public List<GrandLivreDto> getGrandLivre(int idlocation, int annee)
    {
        return etatCptaService.getGrandLivre(idlocation, annee);
    }

    [HttpGet]
    [Route("/api/lmnp/etat/balance/{idlocation}/{annee}")]
    public List<BalanceCptaDto> getBalance(int idlocation, int annee)
    {
        return etatCptaService.getBalance(idlocation, annee);
    }

    [HttpGet]
    [Route("/api/lmnp/etat/resultat/{idetatcpta}/{idlocation}/{annee}")]
    public List<EtatCptaDto> getResultatBilan(int idetatcpta, int idlocation, int annee)
    {
        // The route order is statement id, then rental, then year. Parameters bind by name, so
        // reordering the template segments would not change the service call.
        return etatCptaService.getResultatBilan(idetatcpta, idlocation, annee);
    }

    [HttpGet]
    [Route("/api/lmnp/etat/annees/{idlocation}")]
    public List<int> getAvailableYears(int idlocation)
    {
        return etatCptaService.getAvailableYears(idlocation);
    }
}
