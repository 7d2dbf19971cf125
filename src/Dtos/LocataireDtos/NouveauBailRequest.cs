/*
 * Bundles the option lists for a new lease: contract durations, payment terms and premises uses.
 */
using Locations_api.Models.Locataire;

namespace Locations_api.Dtos.LocataireDtos;

public class NouveauBailRequest
{
    public List<DureeContrat> listdureecontrat { get; set; }
    public List<ModaliteRglt> listmodalitereglement { get; set; }
    public List<UsageLocaux> listusagelocaux { get; set; }
}
