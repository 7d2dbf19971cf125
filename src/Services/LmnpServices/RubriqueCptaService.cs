/*
 * Edits the rubrics of accounting statements and their parameter rows. Each parameter links a
 * rubric either to an account or to another rubric. EtatCptaService.getResultatBilan reads these
 * links when it computes statement lines.
 */
using Locations_api.Dtos.LmnpDtos;
using Locations_api.Models.Finances;
using Locations_api.Repositories.Lmnp;

namespace Locations_api.Services.LmnpServices
{
    [Locations_api.Shared.Service]
    public class RubriqueCptaService
    {
        private readonly RubriqueCptaRepository rubriqueCptaRepository;
        private readonly ParamRubriqEtatCptaRepository paramRubriqEtatCptaRepository;

        public RubriqueCptaService(RubriqueCptaRepository rubriqueCptaRepository, ParamRubriqEtatCptaRepository paramRubriqEtatCptaRepository)
        {
            this.rubriqueCptaRepository = rubriqueCptaRepository;
            this.paramRubriqEtatCptaRepository = paramRubriqEtatCptaRepository;
        }


        public List<RubriqueEtatCptaDto> getListSortedByEtatCpta()
        {
            return this.rubriqueCptaRepository.getListSortedByEtatCpta();
        }
        
        public List<RubriqueEtatCptaDto> getList(int idEtatCpta)
        {
            return this.rubriqueCptaRepository.getList(idEtatCpta);
        }

        /// <summary>
        /// The repository first runs incrementFromNuordre on the statement's rubrics from the new
        /// rubric's nuordre. Only then is the rubric saved, so the new row is inserted after that
        /// step.
        /// </summary>
        public RubriqueEtatCpta ajouteRubriqueEtatCpta(RubriqueEtatCpta rubrique)
        {
            this.rubriqueCptaRepository.incrementFromNuordre(rubrique.idetatcpta, rubrique.nuordre);
            return this.rubriqueCptaRepository.save(rubrique);
        }

        /// <summary>
        /// The rubric's cdcumul decides where id goes. With "N" it is stored as an account id, and
        /// with "O" as a rubric id. Any other value leaves both null. debit, credit and coefmulti
        /// start at 1, so getResultatBilan adds the linked amount unchanged until the parameter is
        /// edited.
        /// </summary>
        public void ajouteDetailToRubrique (RubriqueEtatCpta rubrique, int id)
        {
            var paramRub = new ParamRubriqEtatCpta
            {
                idrubrique = rubrique.idrubrique,
                idcptecpta = (rubrique.cdcumul == "N") ? id : null,
                idrubrique2 = (rubrique.cdcumul == "O") ? id : null,
                debit=1,
                credit=1,
                coefmulti=1
            };
            this.paramRubriqEtatCptaRepository.save(paramRub);
        }
        /// <summary>
        /// Parameters owned by the rubric are removed, then parameters of other rubrics that point
        /// to it through idrubrique2, then the rubric itself. No cumulative link is left naming a
        /// deleted rubric.
        /// </summary>
        public void supprimerRubrique(int id)
        {
            this.paramRubriqEtatCptaRepository.deleteFromIdRubrique(id);
            this.paramRubriqEtatCptaRepository.deleteFromIdRubrique2(id);
            this.rubriqueCptaRepository.delete(id);

        }

        public void supprimerParamRubrique(int id) {
            this.paramRubriqEtatCptaRepository.delete(id);
        }

        /// <summary>
        /// Unlike ajouteRubriqueEtatCpta, this does no renumbering, so a changed nuordre is stored
        /// as given.
        /// </summary>
        public RubriqueEtatCpta updateRubrique(RubriqueEtatCpta rubrique)
        {
            return this.rubriqueCptaRepository.saveOrUpdate(rubrique);
        }

        public ParamRubriqEtatCpta updateParamRubrique(ParamRubriqEtatCpta paramRubrique)
        {
            return this.paramRubriqEtatCptaRepository.saveOrUpdate(paramRubrique);
        }

    }
}
