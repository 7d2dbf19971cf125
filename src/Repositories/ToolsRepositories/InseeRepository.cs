using Locations_api.Models.Tools;
using Locations_api.Shared;
using System.Xml;

namespace Locations_api.Repositories.ToolsRepositories
{

    [Repository]
    public class InseeRepository
    {

        public InseeRepository() {
        }


        public async Task<IndiceIrl> getLastIrl()
        {
            HttpClient client = new HttpClient();
            String content = await client.GetStringAsync("https://bdm.insee.fr/series/sdmx/data/SERIES_BDM/001515333?lastNObservations=1");

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(content);
            return new IndiceIrl().Parse(doc.GetElementsByTagName("Obs"));
        }
    }
}
