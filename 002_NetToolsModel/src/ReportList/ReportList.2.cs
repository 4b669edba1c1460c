using NetTools.Model.WebDav;
using NLog;
using System.Collections.Generic;
using System.Linq;

namespace NetTools.Model.ReportList
{
  public class ReportList : IReportList
  {
    private static readonly Logger Log = LogManager.GetCurrentClassLogger();

    public List<ReportListItem> Get( IWebDav webDav )
    {
      var listFile = webDav.ReadFileAsList( ReportListFileName );

      if( listFile.Count == 0 )
      {
        return new List<ReportListItem>();
      }

      var json = JsonFormat( listFile );

      var deserialise = new JsonReportList();

      return deserialise.Deserialise( json );
    }

    private string JsonFormat( List<string> list )
    {
      string json = "[";

      var lastLine = list.Last();

      foreach( string line in list )
      {
        if( line[0] != '{' || line[line.Length - 1] != '}' )
        {
          Log.Error( "Malformed ReportList item: {item}", line );
          json = json.Remove( json.Length - 1 );
          break;
        }

        json += line;

        if( line != lastLine )
        {
          json += ",";
        }
      }

      json += "]";

      return json;
    }

    private const string ReportListFileName = "reportlist.txt";
  }
}
