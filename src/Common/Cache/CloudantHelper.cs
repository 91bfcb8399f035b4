using Newtonsoft.Json;
using System.Configuration;
using System.Net;
using System.Text;

namespace Norsavo.LabManageSystem.UI.Common.Cache
{
    /// <summary>
    /// Reads the JSON documents ("tables") of the document store at appSettings cloudantUrl.
    /// </summary>
    public static class CloudantHelper
    {
        public static T ReadTable<T>(string table)
        {
            using (var client = new WebClient { Encoding = Encoding.UTF8 })
            {
                return JsonConvert.DeserializeObject<T>(client.DownloadString(ConfigurationManager.AppSettings["cloudantUrl"] + table));
            }
        }
    }
}
