/*
 * Service over LocataireRepository that passes each call straight through. Only two calls are
 * reshaped: getList wraps idlocation in a Locataire used as a filter, and save returns only the
 * idlocataire of the object the repository gives back.
 */
using Locations_api.Dto.Document;
using Locations_api.Dtos.LocataireDtos;
using Locations_api.Models.Locataire;
using Locations_api.Repositories.LocataireRepositories;
using Locations_api.Shared;

namespace Locations_api.Services.LocataireServices;
[Service]
public class LocataireService
{
    private readonly LocataireRepository locataireRepository;

    public LocataireService(LocataireRepository locataireRepository)
    {
        this.locataireRepository = locataireRepository;
    }

    public Locataire? get(int idLocataire)
    {
        return locataireRepository.getObject(idLocataire);
    }

    /// <summary>
    /// idlocation defaults to 0 and is the only field set on the new Locataire sent as the filter.
    /// </summary>
    public List<Locataire> getList(int idlocation = 0)
    {
        return locataireRepository.getList(new Locataire
        {
            idlocation = idlocation
        });
    }

    public int save(Locataire locataire)
    {
        // The idlocataire of the returned object, not of the argument, is passed back to the
        // caller.
        var loc = locataireRepository.saveWithSequenceOrUpdate(locataire);
        return loc.idlocataire;
    }
    
    public void delete(int idLocataire)
    {
        locataireRepository.delete(idLocataire);
    }

    public List<DocTypDoc> getListDocBail(int idlocataire)
    {
        return locataireRepository.getListDocBail(idlocataire);
    }

    public List<Locataire> getListLocatairesPresents(DateTime date)
    {
        return locataireRepository.getListLocatairesPresents(date);
    }
}
