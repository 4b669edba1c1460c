using System.Net;

namespace NetTools.Model.Scanner.Hicp
{
  public class HicpDevice
  {
    public string              Name       { get; set; }
    public string              Version    { get; set; }
    public IPAddress           IpAddress  { get; set; }
    public IPAddress           NetMask    { get; set; }
    public IPAddress           Gateway    { get; set; }
    public IPAddress           Dns1       { get; set; }
    public IPAddress           Dns2       { get; set; }
    public string              MacAddress { get; set; }
    public bool                DhcpEnable { get; set; }
    public string              Hostname   { get; set; }
  }
}
