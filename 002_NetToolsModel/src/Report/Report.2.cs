using NetTools.Common.Utility;
using NetTools.Model.Socket;
using NetTools.Model.WebDav;
using NetTools.Render.Rendering;
using Newtonsoft.Json.Linq;
using System;

namespace NetTools.Model.Report
{
  public class Report : IReport
  {
    public event EventHandler<ReportRequestEventArgs> ReportRequestEvent;

    public Report( IPdfRenderer pdf, IRtfRenderer rtf )
    {
      _pdf     = pdf;
      _rtf     = rtf;
      _session = null;
      _webDav  = null;
    }

    public bool Request( ISession session, IWebDav webDav, int reportIndex, int pumpReportIndex )
    {
      _session     = session;
      _webDav      = webDav;
      _reportIndex = reportIndex;

      return _session.RequestFile( OnRequestFileCommand, Commands.FileRequestType.ExportReport, pumpReportIndex );
    }

    private void OnRequestFileCommand( bool success )
    {
      var file = "";

      var eventArgs = new ReportRequestEventArgs( _session.IpAddress, _reportIndex );

      if( !success )
      {
        ReportRequestEvent?.Invoke( this, eventArgs );

        _session = null;
        return;
      }

      var result = _webDav.ReadFileAsString( ReportFileName, false );

      if( result.Length == 0 )
      {
        ReportRequestEvent?.Invoke( this, eventArgs );
        return;
      }

      file = result.Replace( '\t', ',' );

      eventArgs.ReportContent = JsonUtility.Parse( file );

      ReportRequestEvent?.Invoke( this, eventArgs );

      _session = null;
      _webDav  = null;
    }

    public void SaveAsPdf( JToken report, string filename, string username )
    {
      _pdf.SetUsername( username );
      _pdf.RenderBatchReport( report, filename );
    }

    public string RenderAsRtf( JToken report, string username )
    {
      _rtf.SetUsername( username );
      return _rtf.RenderBatchReport( report );
    }

    private readonly IPdfRenderer _pdf;
    private readonly IRtfRenderer _rtf;

    private const string ReportFileName = "Report.pf7";

    private int _reportIndex;

    private ISession  _session;
    private IWebDav   _webDav;
  }
}
