/*
 * Records benefit statements and the payments they carry. save first inserts or updates the
 * statement header to get its id. It then creates or updates one Paiement for each line, with the
 * location looked up from the line's tenant, and links each payment to the statement. The ids are
 * written back into the given DTO, which is returned. Listing statements and eligible tenants goes
 * straight to ReleveCafRepository.
 */
using Locations_api.Dtos.FinancesDtos;
using Locations_api.Models.Finances;
using Locations_api.Repositories.FinancesRepositories;
using Locations_api.Repositories.LocataireRepositories;
using Locations_api.Shared;

namespace Locations_api.Services.FinancesServices;

[Service]
public class ReleveCafService
{
    private readonly ReleveCafRepository releveCafRepository;
    private readonly PaiementRepository paiementRepository;
    private readonly PaiementReleveCafRepository paiementReleveCafRepository;
    private readonly LocataireRepository locataireRepository;

    public ReleveCafService(ReleveCafRepository releveCafRepository, PaiementRepository paiementRepository,
        PaiementReleveCafRepository paiementReleveCafRepository, LocataireRepository locataireRepository)
    {
        this.releveCafRepository = releveCafRepository;
        this.paiementRepository = paiementRepository;
        this.paiementReleveCafRepository = paiementReleveCafRepository;
        this.locataireRepository = locataireRepository;
    }
    

    public List<ReleveCafDto> getList()
    {
        return releveCafRepository.getList();
    }

    public ReleveCafDto save(ReleveCafDto releve)
    {
        // The header is saved with mtreleve and nblignes at 0 and no document; only the id and
        // date come from the request.
        ReleveCaf r = new ReleveCaf()
        {
            idrelevecaf = releve.idrelevecaf,
            dtrelevecaf = releve.dtrelevecaf,
            iddoc = default,
            mtreleve = 0,
            nblignes = 0
        };

        r = releveCafRepository.saveWithSequenceOrUpdate(r);
        // The id is copied back so the caller gets the statement id even when it was new.
        releve.idrelevecaf = r.idrelevecaf;

        // listPaiementReleveCaf must not be null, since foreach over null throws.
        foreach (var paiementReleveCafDto in releve.listPaiementReleveCaf)
        {
            Paiement p = new Paiement()
            {
                idpaiement = paiementReleveCafDto.idpaiement,
                idlocation = locataireRepository.getObject(paiementReleveCafDto.idlocataire).idlocation,
                idlocationgrp = 0,
                idemprunt = default,
                idlocataire = paiementReleveCafDto.idlocataire,
                idtyppaiement = 22,
                idmtpaiement = 0,
                dtpaiement = releve.dtrelevecaf,
                dtpaiementreel = releve.dtrelevecaf,
                mtpaiement = paiementReleveCafDto.mtpaiement,
                cdfictif = 0,
                idpayeur = 1,
                idpaiementloc = 0
            };
            p = paiementRepository.saveWithSequenceOrUpdate(p);
            // The saved id goes back into the line, so the returned DTO links each line to its
            // Paiement.
            paiementReleveCafDto.idpaiement = p.idpaiement;

            PaiementReleveCaf paiementReleveCaf = new PaiementReleveCaf()
            {
                idreleve = r.idrelevecaf,
                idpaiement = p.idpaiement,
            };
            // The link row pairs the statement id with the payment id just obtained.
            paiementReleveCafRepository.saveOrUpdate(paiementReleveCaf);
        }

        return releve;
    }


    public List<LocataireReleveCaf> getLocataires()
    {
        return releveCafRepository.getLocataires();
    }
}
