using Norsavo.LabManageSystem.UI.Properties;
using System.Configuration;

namespace Norsavo.LabManageSystem.UI.Tests
{
    /// <summary>
    /// Points the client's web service setting at the address in this App.config (the stand-in
    /// server). Mono's settings provider does not read applicationSettings from the test's config,
    /// so without this the proxy would take the address coded as the setting's default.
    /// </summary>
    internal static class StandIn
    {
        private const string SettingName = "Norsavo_LabManageSystem_UI_WebServices_NorsavoWebService";

        internal static void Use(string url = null)
        {
            var section = (ClientSettingsSection)ConfigurationManager.GetSection("applicationSettings/Norsavo.LabManageSystem.UI.Properties.Settings");
            Settings.Default[SettingName] = url ?? section.Settings.Get(SettingName).Value.ValueXml.InnerText;
        }
    }
}
