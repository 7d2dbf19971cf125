/*
 * Maintains the rubriques of accounting statements and their parameter lines. It lists them, all
 * at once or per statement, adds and updates rubriques, attaches detail lines, and deletes a
 * rubrique or a single parameter line. Each call goes through RubriqueCptaService.
 */
using Locations_api.Dtos.LmnpDtos;
using Locations_api.Models.Finances;
using Locations_api.Services.LmnpServices;
using Microsoft.AspNetCore.Mvc;

namespace Locations_api.Controllers.LmnpControllers;

[ApiController]
[Route("[controller]")]
public class RubriqueCptaController : ControllerBase
{
    private readonly RubriqueCptaService rubriqueCptaService;

    public RubriqueCptaController(RubriqueCptaService rubriqueCptaService)
    {
        this.rubriqueCptaService = rubriqueCptaService;
    }

    [HttpGet]
    [Route("/api/lmnp/rubrique/list")]
    public List<RubriqueEtatCptaDto> getListSortedByEtatCpta()
    {
        // Takes no statement id, unlike the route below, which narrows the list to one statement.
        return rubriqueCptaService.getListSortedByEtatCpta();
    }

    [HttpGet]
    [Route("/api/lmnp/rubrique/list/{idetatcpta}")]
    public List<RubriqueEtatCptaDto> getList(int idetatcpta)
    {
        return rubriqueCptaService.getList(idetatcpta);
    }

    [HttpPost]
    [Route("/api/lmnp/rubrique/save")]
    public RubriqueEtatCpta ajouteRubriqueEtatCpta([FromBody] RubriqueEtatCpta rubrique)
    {
        return rubriqueCptaService.ajouteRubriqueEtatCpta(rubrique);
    }

    /// <summary>
    /// Adds a line to the posted rubrique: id is an account for cdcumul "N", a rubrique for "O".
    /// </summary>
    [HttpPost]
    [Route("/api/lmnp/rubrique/detail/{id}")]
    public void ajouteDetailToRubrique([FromBody] RubriqueEtatCpta rubrique, int id)
    {
        // The rubrique comes from the JSON body and id from the route segment of the same name, so
        // one request carries both.
        rubriqueCptaService.ajouteDetailToRubrique(rubrique, id);
    }

    /// <summary>
    /// There are two delete levels. This route removes a rubrique by its id; the next removes a
    /// single ParamRubriqEtatCpta line by its own id.
    /// </summary>
    [HttpDelete]
    [Route("/api/lmnp/rubrique/delete/{idrubrique}")]
    public void supprimerRubrique(int idrubrique)
    {
        rubriqueCptaService.supprimerRubrique(idrubrique);
    }

    [HttpDelete]
    [Route("/api/lmnp/rubrique/param/delete/{idparamrubriqetatcpta}")]
    public void supprimerParamRubrique(int idparamrubriqetatcpta)
    {
        rubriqueCptaService.supprimerParamRubrique(idparamrubriqetatcpta);
    }

    [HttpPost]
    [Route("/api/lmnp/rubrique/update")]
    public RubriqueEtatCpta updateRubrique([FromBody] RubriqueEtatCpta rubrique)
    {
        // Updates use POST, not PUT, like the save routes of these controllers.
        return rubriqueCptaService.updateRubrique(rubrique);
    }

    [HttpPost]
    [Route("/api/lmnp/rubrique/param/update")]
    public ParamRubriqEtatCpta updateParamRubrique([FromBody] ParamRubriqEtatCpta paramRubrique)
    {
        return rubriqueCptaService.updateParamRubrique(paramRubrique);
    }
}
