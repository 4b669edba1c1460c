/*
 * Fetches one batch report from a pump and renders reports as PDF or RTF, following the same flow
 * as Recipes. Request stores the session, the connection and the caller's report index, then asks
 * the pump to export the report at its own index. The callback reads Report.pf7, replaces tabs
 * with commas, parses the text and raises ReportRequestEvent.
 */
using System;
using NetTools.Common.Utility;
using NetTools.Model.Socket;
using NetTools.Model.Socket.Commands;
using NetTools.Model.WebDav;
using NetTools.Render.Rendering;
using Newtonsoft.Json.Linq;

namespace NetTools.Model.Report
{
    /**
     * HMI/WEBOSM/BATCHREPORT.H
     * #define REPORT_PATH_AND_NAME "LOCAL/Reports/Report.pf7"
     */
    public class Report : IReport
    {
        public event EventHandler<ReportRequestEventArgs> ReportRequestEvent;

        private readonly IPdfRenderer _pdf;
        private readonly IRtfRenderer _rtf;
        private ISession _session;
        private IWebDav _webDav;
        private const string ReportFileName = "Report.pf7";

        private int _reportIndex;

        public Report(IPdfRenderer pdf, IRtfRenderer rtf)
        {
            _pdf = pdf;
            _rtf = rtf;
            _session = null;
            _webDav = null;
        }

        /// <summary>
        /// reportIndex is only passed back in the event as DeviceReportIndex; pumpReportIndex is
        /// the index sent to the pump.
        /// </summary>
        public bool Request(ISession session, IWebDav webDav, int reportIndex, int pumpReportIndex)
        {
            _session = session;
            _webDav = webDav;
            _reportIndex = reportIndex;
            return _session.RequestFile(OnRequestFileCommand, FileRequestType.ExportReport, pumpReportIndex);
        }

        private void OnRequestFileCommand(bool success)
        {
            // Every outcome raises the event; after a failure or an empty file, ReportContent
            // stays the empty JSON object.
            var requestEventArgs = new ReportRequestEventArgs(_session.IpAddress, _reportIndex);
            if (!success)
            {
                ReportRequestEvent?.Invoke(this, requestEventArgs);
                _session = null;
                return;
            }

            string file = _webDav.ReadFileAsString(ReportFileName, false);
            if (file.Length == 0)
            {
                ReportRequestEvent?.Invoke(this, requestEventArgs);
                return;
            }

            requestEventArgs.ReportContent = JsonUtility.Parse(file.Replace('\t', ','));
            ReportRequestEvent?.Invoke(this, requestEventArgs);
            _session = null;
            _webDav = null;
        }

        public void SaveAsPdf(JToken report, string filename, string username)
        {
            _pdf.SetUsername(username);
            _pdf.RenderBatchReport(report, filename);
        }

        /// <summary>
        /// Returns the RTF text instead of writing a file, after setting the user name on the
        /// shared renderer.
        /// </summary>
        public string RenderAsRtf(JToken report, string username)
        {
            _rtf.SetUsername(username);
            return _rtf.RenderBatchReport(report);
        }
    }
}
