/*
 * Builds one NouveauBailRequest that bundles three lists, each read with a null argument:
 * listdureecontrat from DureeContratRepository, listmodalitereglement from ModaliteRgltRepository
 * and listusagelocaux from UsageLocauxRepository.
 */
using Locations_api.Dtos.LocataireDtos;
using Locations_api.Models.Settings;
using Locations_api.Repositories.LocataireRepositories;
using Locations_api.Shared;

namespace Locations_api.Services.LocataireServices;

[Service]
public class NouveauBailService
{
    private readonly ModaliteRgltRepository modalitergltRepository;
    private readonly DureeContratRepository dureeContratRepository;
    private readonly UsageLocauxRepository usageLocauxRepository;
    
    public NouveauBailService(ModaliteRgltRepository modalitergltRepository, 
        DureeContratRepository dureeContratRepository, UsageLocauxRepository usageLocauxRepository
    )
    {
        this.modalitergltRepository = modalitergltRepository;
        this.dureeContratRepository = dureeContratRepository;
        this.usageLocauxRepository = usageLocauxRepository;
    }

    /// <summary>
    /// Each call queries all three repositories again; no list is kept between calls.
    /// </summary>
    public NouveauBailRequest getNouveauBail()
    {
        return new NouveauBailRequest()
        {
            listdureecontrat = dureeContratRepository.getList(null),
            listmodalitereglement = modalitergltRepository.getList(null),
            listusagelocaux = usageLocauxRepository.getList(null)
       };

    }

}
