using System.Net;

namespace NetTools.Model.Pump
{
  public class IpInfo
  {
    public string    MacAddress { get; set; }
    public IPAddress IpAddress  { get; set; }
    public IPAddress Netmask    { get; set; }
    public IPAddress Gateway    { get; set; }
    public IPAddress Dns1       { get; set; }
    public IPAddress Dns2       { get; set; }
    public string    Hostname   { get; set; }
    public bool      DhcpEnable { get; set; }
  }
}
