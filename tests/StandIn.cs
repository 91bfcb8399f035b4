using Norsavo.LabManageSystem.UI.Properties;
using Norsavo.LabManageSystem.UI.WebServices;
using System.Configuration;
using System.Reflection;

namespace Norsavo.LabManageSystem.UI.Tests
{
    /// <summary>
    /// Points the client's web service setting at the address in this App.config (the stand-in
    /// server), so the address coded as the setting's default is never called.
    /// Under Mono two things differ from .NET Framework: its settings provider does not read
    /// applicationSettings from the test's config, and the first SOAP proxy makes System.Web swap
    /// in a configuration system of its own, after which appSettings (read by CloudantHelper) are
    /// gone. So the address is set by hand, and the client configuration system is put back.
    /// </summary>
    internal static class StandIn
    {
        private const string SettingName = "Norsavo_LabManageSystem_UI_WebServices_NorsavoWebService";

        private static readonly string configured;

        static StandIn()
        {
            configured = ((ClientSettingsSection)ConfigurationManager.GetSection("applicationSettings/Norsavo.LabManageSystem.UI.Properties.Settings"))
                .Settings.Get(SettingName).Value.ValueXml.InnerText;
            var configSystem = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.Static | BindingFlags.NonPublic);
            var clientSystem = configSystem?.GetValue(null);
            new NorsavoWebService().Dispose();
            configSystem?.SetValue(null, clientSystem);
        }

        internal static void Use(string url = null)
        {
            Settings.Default[SettingName] = url ?? configured;
        }
    }
}
