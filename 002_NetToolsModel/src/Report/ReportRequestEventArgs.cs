/*
 * Event data for one report request. The pump address and the caller's report index are fixed; the
 * content starts as an empty object.
 */
using System;
using System.Net;
using Newtonsoft.Json.Linq;

namespace NetTools.Model.Report
{
    public class ReportRequestEventArgs : EventArgs
    {
        public ReportRequestEventArgs(IPAddress ip, int deviceReportIndex)
        {
            Ip = ip;
            DeviceReportIndex = deviceReportIndex;
            ReportContent = new JObject();
        }

        public IPAddress Ip { get; }
        public int DeviceReportIndex { get; }
        public JToken ReportContent { get; set; }
    }
}
