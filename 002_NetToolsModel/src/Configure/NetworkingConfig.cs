/*
 * Checks a requested host name, then sends the new network settings through the web interface and
 * resets the pump's network module. Every outcome, including an exception, comes back as a result;
 * nothing is thrown to the caller.
 */
using System;
using System.Text.RegularExpressions;
using NetTools.Model.Pump;
using NetTools.Model.Resources;
using NLog;

namespace NetTools.Model.Configure
{
    public class NetworkingConfig
    {
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Host names longer than 15 characters are rejected; a null host name counts as empty and
        /// passes both checks.
        /// </summary>
        private const int MaxHostnameLength = 15;
        /// <summary>
        /// Allows only letters, digits, dots and hyphens; the * also lets an empty name through.
        /// </summary>
        private static readonly Regex HostnamePattern = new Regex("^[0-9A-Za-z.-]*$");

        private readonly IWebInterface _webInterface;

        public NetworkingConfig(IWebInterface webInterface)
        {
            _webInterface = webInterface;
        }

        public ConfigureNetworkingResult Apply(NetworkPump pump, IpInfo settings)
        {
            var hostname = settings.Hostname ?? "";
            if (hostname.Length > MaxHostnameLength)
            {
                return new ConfigureNetworkingResult(false, ModelResource.NetworkingConfig_InvalidHostNameLength);
            }

            if (!HostnamePattern.IsMatch(hostname))
            {
                return new ConfigureNetworkingResult(false, ModelResource.NetworkingConfig_InvalidHostNameCharacters);
            }

            try
            {
                _webInterface.SetNetworkSettings(pump.WebDav, settings);
                // Runs only after the settings were sent without an exception.
                pump.Session.ResetAnybus();
                return new ConfigureNetworkingResult(true, "");
            }
            catch (Exception e)
            {
                Log.Error(e, nameof(Apply));
                // An exception from either the send or the reset becomes a failed result that
                // carries the innermost exception's message.
                return new ConfigureNetworkingResult(false, e.GetBaseException().Message);
            }
        }
    }
}
