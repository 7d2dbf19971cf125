/*
 * Holds a bank row plus its accounts; the constructor copies only idbq and libelle from the given
 * Bq.
 */
using Locations_api.Models.Banque;

namespace Locations_api.Dtos.BanqueDtos;

public class BanqueDto : Bq
{
    public BanqueDto(Bq bq)
    {
        this.idbq = bq.idbq;
        this.libelle = bq.libelle;
    }
    public List<CpteBanque> listCpteBanque { get; set; }
}
