/*
 * Sends a pump's network settings as named form fields through its WebDAV connection.
 */
using System.Collections.Specialized;
using NetTools.Model.Pump;
using NetTools.Model.WebDav;

namespace NetTools.Model.Configure
{
    public class WebInterface : IWebInterface
    {
        private const string NetworkSettingsPath = "/api/network/settings.json";

        /// <summary>
        /// The pump keeps the settings until its network module is reset.
        /// </summary>
        public void SetNetworkSettings(IWebDav webDav, IpInfo settings)
        {
            // DHCP is sent as 1 or 0. A null address becomes an empty string, so every field is
            // always present; for example, a null Dns2 sends dns2 empty. The host name is passed
            // on unchanged.
            webDav.SendRequest(NetworkSettingsPath, new NameValueCollection
            {
                { "hostname", settings.Hostname },
                { "dhcp", settings.DhcpEnable ? "1" : "0" },
                { "ip", settings.IpAddress?.ToString() ?? "" },
                { "netmask", settings.Netmask?.ToString() ?? "" },
                { "gateway", settings.Gateway?.ToString() ?? "" },
                { "dns1", settings.Dns1?.ToString() ?? "" },
                { "dns2", settings.Dns2?.ToString() ?? "" }
            });
        }
    }
}
