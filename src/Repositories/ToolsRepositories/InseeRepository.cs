/*
 * Downloads the document at the configured InseeIrlUrl and loads it as XML. It then passes every
 * Obs element to IndiceIrl.Parse and returns that result.
 */
using Locations_api.Models.Tools;
using Locations_api.Shared;
using System.Xml;

namespace Locations_api.Repositories.ToolsRepositories
{

    [Repository]
    public class InseeRepository
    {

        private readonly IConfiguration configuration;

        public InseeRepository(IConfiguration configuration) {
            this.configuration = configuration;
        }


        public async Task<IndiceIrl> getLastIrl()
        {
            using HttpClient client = new HttpClient();
            // GetStringAsync throws on a non-success status and LoadXml throws on malformed
            // content; neither exception is caught here.
            String content = await client.GetStringAsync(configuration["InseeIrlUrl"]);

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(content);
            return new IndiceIrl().Parse(doc.GetElementsByTagName("Obs"));
        }
    }
}
