using NetTools.Common.Utility;
using NetTools.Model.Recipes;
using NetTools.Model.Scanner.Hicp;
using NetTools.Model.Socket;
using NetTools.Model.WebDav;
using NLog;
using System.Collections.Generic;
using NetTools.Model.Audit;

namespace NetTools.Model.Pump
{
  public class NetworkPump
  {
    public IpInfo    IpInfo    { get; }
    public Id        Id        { get; }
    public Versions  Versions  { get; }

    public List<RecipeItem> Recipes { get; set; }
    public List<ReportItem> Reports { get; }
    public List<AuditFile>  AuditFiles { get; }

    public ISession Session { get; set; }
    public IWebDav  WebDav  { get; set; }

    public string DisplayName
    {
      get
      {
        return string.IsNullOrWhiteSpace( IpInfo.Hostname ) ? $"PF7+ [{IpInfo.IpAddress}]" : IpInfo.Hostname;
      }
    }

    public NetworkPump()
    {
      Id            = new Id();
      IpInfo        = new IpInfo();
      Versions      = new Versions();
      Recipes       = new List<RecipeItem>();
      Reports       = new List<ReportItem>();
      AuditFiles    = new List<AuditFile>();
    }
  }
}
