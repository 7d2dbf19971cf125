/*
 * Gives access to banks and bank accounts through the two repositories. Lists come straight from
 * the repositories, with a null filter meaning no filter. getListCpteBanqueWithCpteBq builds each
 * BanqueDto, then runs a separate account query for every bank. Bank and account saves insert or
 * update through saveWithSequenceOrUpdate and return the entity that comes back.
 */
using Locations_api.Dtos.BanqueDtos;
using Locations_api.Models.Banque;
using Locations_api.Repositories;
using Locations_api.Repositories.Lmnp;
using Locations_api.Shared;

namespace Locations_api.Services.Banque;

[Service]
public class BanqueService
{
    private readonly BanqueRepository banqueRepository;
    private readonly CpteBanqueRepository cpteBanqueRepository;
    private readonly CpteCptaRepository cpteCptaRepository;

    public BanqueService(BanqueRepository banqueRepository, CpteCptaRepository cpteCptaRepository, CpteBanqueRepository cpteBanqueRepository)
    {
        this.banqueRepository = banqueRepository;
        this.cpteCptaRepository = cpteCptaRepository;
        this.cpteBanqueRepository = cpteBanqueRepository;
    }

    public List<Bq> getList()
    {
        return banqueRepository.getList(null);
    }

    public List<CpteBanque> getListCpte(int idbq)
    {
        // The filter object carries only idbq, so the list is limited to that bank's accounts.
        return cpteBanqueRepository.getList(new CpteBanque() { idbq = idbq });
    }

    public List<BanqueDto> getListCpteBanqueWithCpteBq()
    {
        List<BanqueDto> listBanqueDto = new List<BanqueDto>();
        List<Bq> listbq = banqueRepository.getList(null);
        // Makes one account query per bank, so three banks cost four repository calls in all; the
        // output keeps the repository's bank order.
        listbq.ForEach(b => {
            BanqueDto banqueDto = new BanqueDto(b);
            banqueDto.listCpteBanque = cpteBanqueRepository.getList(new CpteBanque()
            {
                idbq = b.idbq
            });
            listBanqueDto.Add(banqueDto);
        });
        return listBanqueDto;
    }

    public Bq saveBanque(Bq banque)
    {
        return banqueRepository.saveWithSequenceOrUpdate(banque);
    }

    public CpteBanque saveCpteBanque(CpteBanque cpteBanque)
    {
        return cpteBanqueRepository.saveWithSequenceOrUpdate(cpteBanque);
    }

    public void deleteCpteBanque(int idCpteBanque)
    {
        cpteBanqueRepository.delete(idCpteBanque);
    }
}
