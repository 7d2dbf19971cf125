using System.Net;
using System.Net.Mail;
using Locations_api.Models.Locataire;
using Locations_api.Models.Security;
using Locations_api.Repositories.SecurityRepositories;
using Locations_api.Repositories.ToolsRepositories;
using Locations_api.Shared;

namespace Locations_api.Services.ToolsServices;

[Service]
public class EmailService
{
    private readonly IConfiguration _configuration;
    private readonly UserLoginRepository userLoginRepository;
    private readonly LocataireRepository locataireRepository;

    public EmailService(IConfiguration configuration, UserLoginRepository userLoginRepository, 
        LocataireRepository locataireRepository
    )
    {
        this._configuration = configuration;
        this.userLoginRepository = userLoginRepository;
        this.locataireRepository = locataireRepository;
    }

    /// <summary>
    /// Mails a confirmation link to the given address, then creates a user only when exactly one
    /// tenant has that email, with the link's id as its password until one is chosen.
    /// </summary>
    public async Task sendEmail(string to)
    {
         // Récupérer la section SmtpSettings
        var smtpSection = _configuration.GetSection("SmtpSettings");

        // Récupérer les propriétés de SmtpSettings
        var server = smtpSection["Server"];
        // Throws if Port is missing or not numeric, before any connection is opened.
        var port = int.Parse(smtpSection["Port"]);
        var senderEmail = smtpSection["SenderEmail"];
        var senderName = smtpSection["SenderName"];
        var username = smtpSection["Username"];
        var password = smtpSection["Password"]; // Stocker ce mot de passe de manière sécurisée (ex : User Secrets)

        var id = Guid.NewGuid().ToString();

        // Configurer le client SMTP
        using (var client = new SmtpClient(server, port))
        {
            client.Credentials = new NetworkCredential(username, password);
            client.EnableSsl = true; // Activer SSL pour une connexion sécurisée

            // Créer le message
            var mailMessage = new MailMessage
            {
                From = new MailAddress(senderEmail, senderName),
                Subject = "Confirmation de votre adresse email",
                Body = "<a href=\"" + _configuration.GetValue<string>("DnsName") + "/choosepassword?id=" 
                    + id + "\">Valider mon adresse email</a>",
                IsBodyHtml = true
            };
            // The recipient must be a well-formed address, or adding it throws before anything is
            // sent.
            mailMessage.To.Add(to);

            // Envoyer l'email
            await client.SendMailAsync(mailMessage);   
            
            // cherchons le locataire
            var loc = new Locataire {
                email = to,
            };
            // The tenant is looked up only after the send, so a failed send creates no user.
            var locataires = locataireRepository.getList(loc);
            
            // création du user
            if (locataires.Count == 1) {
                // With zero or several matching tenants, no user is created.
                var us = new User {
                    idlocataire = locataires.First().idlocataire,
                    login = locataires.First().email,
                    password = id,
                    nom = locataires.First().nom,
                    prenom = locataires.First().prenom
                };
                userLoginRepository.save(us);
            }

        }
    }

}
