using Newtonsoft.Json;

namespace NetTools.Model.ReportList
{
  public class ReportListItem
  {
    [JsonProperty( "index" )]
    public int     Index { get; set; }
    [JsonProperty( "name" )]
    public string Name  { get; set; }
  }
}
