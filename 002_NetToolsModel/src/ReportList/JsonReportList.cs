/*
 * Parses a JSON array into report list items, logging any failure and returning an empty list
 * instead.
 */
using Newtonsoft.Json;
using NLog;
using System;
using System.Collections.Generic;

namespace NetTools.Model.ReportList
{
  public class JsonReportList
  {
    private static readonly Logger Log = LogManager.GetCurrentClassLogger();

    public List<ReportListItem> Deserialise( string json )
    {
      try
      {
        // A JSON null literal yields null here rather than an empty list.
        return JsonConvert.DeserializeObject<List<ReportListItem>>( json );
      }
      catch( Exception e )
      {
        Log.Error( e, "Deserialise" );
        return new List<ReportListItem>();
      }
    }
  }
}
