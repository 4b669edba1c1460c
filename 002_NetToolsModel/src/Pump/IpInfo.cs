/*
 * Holds one pump's network settings as settable properties: MAC address and hostname as strings,
 * the four addresses as IPAddress values, and whether DHCP is enabled.
 */
using System.Net;

namespace NetTools.Model.Pump
{
    public class IpInfo
    {
        // networking.h - typedef struct NETWORK_INFORMATION
        public string MacAddress { get; set; }
        public IPAddress IpAddress { get; set; }
        public IPAddress Netmask { get; set; }
        public IPAddress Gateway { get; set; }
        public IPAddress Dns1 { get; set; }
        public IPAddress Dns2 { get; set; }
        public string Hostname { get; set; }
        // networking.h - typedef struct{...}NETWORK_CONFIG_INFORMATION
        public bool DhcpEnable { get; set; }
    }
}
