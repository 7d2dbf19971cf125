/*
 * Produces the accounting statements for a rental and year: the statement list, the general
 * ledger, the balance and the available years come straight from EtatCptaRepository.
 * getResultatBilan computes statement lines itself. It reads every rubric from
 * RubriqueCptaRepository and sums balance rows or other rubrics into each rubric's montant.
 */
using Locations_api.Dtos.LmnpDtos;
using Locations_api.Models.Finances;
using Locations_api.Repositories.Lmnp;
using Locations_api.Shared;
using System.Collections.Generic;

namespace Locations_api.Services.LmnpServices
{
    [Locations_api.Shared.Service]
    public class EtatCptaService
    {
        private readonly Repositories.Lmnp.EtatCptaRepository etatCptaRepository;
        private readonly Repositories.Lmnp.RubriqueCptaRepository rubriqueCptaRepository;

        public EtatCptaService(Repositories.Lmnp.EtatCptaRepository etatCptaRepository, Repositories.Lmnp.RubriqueCptaRepository rubriqueCptaRepository)
        {
            this.etatCptaRepository = etatCptaRepository;
            this.rubriqueCptaRepository = rubriqueCptaRepository;
        }

        public List<EtatCpta> getList()
        {
            return this.etatCptaRepository.getList(null);
        }

        public List<GrandLivreDto> getGrandLivre(int idLocation, int annee)
        {
            return this.etatCptaRepository.getGrandLivre(idLocation, annee);
        }

        /// <summary>
        /// Every rubric of every statement is computed and only then filtered by idetatcpta, so a
        /// cumulative rubric can draw on rubrics of other statements. Rubrics are handled in the
        /// order the repository returns them. A cumulative rubric therefore sees final amounts only
        /// for rubrics placed before it; later ones contribute whatever montant they hold at that
        /// moment.
        /// </summary>
        public List<EtatCptaDto> getResultatBilan(int idetatcpta, int idLocation, int annee)
        {
            List<EtatCptaDto> returnDto= new List<EtatCptaDto>();
            List<RubriqueEtatCptaDto> resultatTypedRow= rubriqueCptaRepository.getListSortedByEtatCpta();
            List <BalanceCptaDto> balancedCpta= this.etatCptaRepository.getBalance(idLocation, annee);
            foreach (RubriqueEtatCptaDto rub in resultatTypedRow)
            {
                foreach(ParamRubriqEtatCptaDto param in rub.paramRubriqueEtatCpta)
                {
                    // A cdcumul of "N" sums account balances; any other value sums other rubrics.
                    // A null cdcumul would throw here.
                    if (rub.cdcumul.Equals("N"))
                    {
                        if(balancedCpta.Exists(bal => bal.idcptecpta == param.idcptecpta))
                        {
                            List<BalanceCptaDto> balFils= balancedCpta.FindAll(bal => bal.idcptecpta == param.idcptecpta);
                            balFils.ForEach(b=>
                            {
                                // Each balance row of the account adds (debit minus credit) times
                                // coefmulti. For example, debit 1000, credit 200 and coefmulti -1
                                // add -800 to the rubric. The sum starts from the montant the DTO
                                // was loaded with.
                                rub.montant+= (b.mtdebit-b.mtcredit)*param.coefmulti;
                            });    
                        }
                    
                    } else 
                    {
                        if (resultatTypedRow.Exists(r => r.idrubrique == param.idrubrique2))
                        {
                            List<RubriqueEtatCptaDto> rubFils = resultatTypedRow.FindAll(r => r.idrubrique == param.idrubrique2);
                            rubFils.ForEach(t =>
                            {
                                // The rubric named by idrubrique2 adds its current montant times
                                // coefmulti.
                                rub.montant += t.montant * param.coefmulti;
                            });
                        }
                    }
                }
                // The DTO copies the amount as it stands once all of this rubric's parameters have
                // been applied.
                returnDto.Add(new EtatCptaDto { libellerubrique = rub.libelle, montant = rub.montant, cdcumul=rub.cdcumul,idetatcpta=rub.idetatcpta });
            }


            return returnDto.Where(e => e.idetatcpta== idetatcpta).ToList();
        }

        public List<BalanceCptaDto> getBalance(int idLocation,int annee)
        {
            return this.etatCptaRepository.getBalance(idLocation,annee);
        }

        /// <summary>
        /// The years are taken from the repository for this rental, so they can feed the annee
        /// arguments of the other methods.
        /// </summary>
        public List<int> getAvailableYears(int idLocation) { 
            return this.etatCptaRepository.getAvailableYears(idLocation);
        }
    }
}
