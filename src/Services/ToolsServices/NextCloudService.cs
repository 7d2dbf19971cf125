using System.Net.Http.Headers;
using System.Text;

using Locations_api.Shared;
using Locations_api.Repositories.LocataireRepositories;
using Locations_api.Models.Locataire;

namespace Locations_api.Services.ToolsServices;

[Service]
public class NextCloudService {

    private readonly LocataireRepository locataireRepository;
    private readonly IConfiguration configuration;

    public NextCloudService(LocataireRepository locataireRepository, IConfiguration configuration)
    {
        this.locataireRepository = locataireRepository;
        this.configuration = configuration;
    }

    /// <summary>
    /// Uploads the tenant as a vCard to the address book and stores the file name on the tenant
    /// when this succeeds. Returns null only when an HttpRequestException is raised.
    /// </summary>
    public async Task<Locataire?> AddContact(Locataire loc)
    {
        // nom du fichier
        var vcardName = loc.nom +  (loc.dtnaiss.HasValue ? "_" + loc.dtnaiss.Value.ToString("yyyyMMdd") : "")  + ".vcard";
        
        // Contenu correct de la vCard en ASCII
        var vCardContent = new System.Text.StringBuilder();
        // The file name is nom plus the birth date as yyyyMMdd when present. For example, nom X
        // born 5 March 1980 gives X_19800305.vcard, which keeps tenants with the same name apart.
        vCardContent.AppendLine("BEGIN:VCARD");
        vCardContent.AppendLine("VERSION:3.0");
        vCardContent.Append("N:").Append(loc.nom.ToUpper()).Append(";").AppendLine(loc.prenom);
        vCardContent.Append("FN:")
            .Append(loc.prenom)
            .Append(" ")
            .AppendLine(loc.nom.ToUpper());
        vCardContent.Append("TEL;TYPE=CELL:").AppendLine(loc.nutel);
        vCardContent.AppendLine("ADR;TYPE=HOME:;;;;;;");
        vCardContent.Append("EMAIL;TYPE=HOME:").AppendLine(loc.email);
        vCardContent.Append("END:VCARD");
        
        // Encoder en ASCII
        byte[] vCardBytes = Encoding.ASCII.GetBytes(vCardContent.ToString());
        string credentials = Convert.ToBase64String(Encoding.ASCII.GetBytes("contactsuser:CHANGE_ME_PASSWORD"));

        var handler = new HttpClientHandler();

        using HttpClient client = new HttpClient(handler);

        // Construire la requête PUT
        var request = new HttpRequestMessage(new HttpMethod("PUT"), 
            configuration["NextCloudContactsUrl"] + vcardName);

        // Ajouter les en-têtes
        request.Headers.TryAddWithoutValidation("Authorization", "Basic " + credentials);
        
        // Ajouter le corps de la requête (contenu de la vCard)
        request.Content = new ByteArrayContent(vCardBytes);
        // The bytes are ASCII encoded, so any non-ASCII character in a name is sent as '?'.
        request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse("text/vcard; charset=utf-8");

        try
        {
            // Envoyer la requête PUT à NextCloud
            HttpResponseMessage response = await client.SendAsync(request);
            if (response.IsSuccessStatusCode)
            {
                loc.vcardname = vcardName;
                // update vcardname
                locataireRepository.saveVCard(loc);
            }
            // A non-success status still returns the tenant, with vcardname left unchanged.
            return loc;
        }
        catch (HttpRequestException e)
        {
            return null;
        }
    }

    /// <summary>
    /// Deletes the tenant's vCard by its stored vcardname. Returns true only when the server
    /// reports success, false at once when the tenant has no vcardname.
    /// </summary>
    public async Task<bool> DeleteContact(Locataire locataire){
        if (string.IsNullOrEmpty(locataire.vcardname))
        {
            return false;
        }

        string credentials = Convert.ToBase64String(Encoding.ASCII.GetBytes("contactsuser:CHANGE_ME_PASSWORD"));

        var handler = new HttpClientHandler();

        using HttpClient client = new HttpClient(handler);

        // Construire la requête DELETE
        var request = new HttpRequestMessage(new HttpMethod("DELETE"), 
            configuration["NextCloudContactsUrl"] + locataire.vcardname);

        // Ajouter les en-têtes
        request.Headers.TryAddWithoutValidation("Authorization", "Basic " + credentials);
        
        try
        {
            // Envoyer la requête DELETE à NextCloud
            HttpResponseMessage response = await client.SendAsync(request);
            if (response.IsSuccessStatusCode)
            {
                // update vcardname
                locataire.vcardname = "";
                // Storing the cleared name records that the tenant no longer has a vCard.
                locataireRepository.saveVCard(locataire);
                return true;
            }
            return false;
        }
        catch (HttpRequestException e)
        {
            return false;
        }
    }

}
