/*
 * Contract for requesting one report over a session and WebDAV, with the result raised in
 * ReportRequestEvent, and rendering report JSON to PDF or RTF.
 */
using System;
using NetTools.Model.Socket;
using NetTools.Model.WebDav;
using Newtonsoft.Json.Linq;

namespace NetTools.Model.Report
{
    public interface IReport
    {
        event EventHandler<ReportRequestEventArgs> ReportRequestEvent;

        bool Request(ISession session, IWebDav webDav, int reportIndex, int pumpReportIndex);
        void SaveAsPdf(JToken report, string filename, string username);
        string RenderAsRtf(JToken report, string username);
    }
}
