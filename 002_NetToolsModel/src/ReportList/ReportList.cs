/*
 * Reads the pump's report list, a text file with one JSON object per line, joins the lines into a
 * JSON array and passes it to JsonReportList; an empty file gives an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using NetTools.Model.WebDav;
using NLog;

namespace NetTools.Model.ReportList
{
    /**
     * HMI/WEBOSM/BATCHREPORT.H
     * #define REPORT_LIST_PATH "LOCAL/Reports/reportlist.txt"
     */
    public class ReportList : IReportList
    {
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();

        private const string ReportListFileName = "reportlist.txt";

        public List<ReportListItem> Get(IWebDav webDav)
        {
            List<string> strings = webDav.ReadFileAsList(ReportListFileName);
            if (strings.Count == 0)
            {
                return new List<ReportListItem>();
            }

            string json = JsonFormat(strings);

            JsonReportList jsonReportList = new JsonReportList();
            return jsonReportList.Deserialise(json);
        }

        /// <summary>
        /// Lines {"index":1} and {"index":2} become [{"index":1},{"index":2}]. At the first line
        /// that does not both start with { and end with }, the line is logged, the trailing comma
        /// is removed and the array is closed. Earlier lines still parse and later ones are
        /// dropped.
        /// </summary>
        private string JsonFormat(List<string> list)
        {
            string json = "[";

            string last = list.Last();
            foreach (string s in list)
            {
                if (s[0] != '{' || s[s.Length - 1] != '}')
                {
                    Log.Error("Malformed ReportList item: {item}", s);
                    json = json.Remove(json.Length - 1);
                    break;
                }
                json += s;
                if (s != last)
                {
                    json += ",";
                }
            }
            json += "]";

            return json;
        }
    }
}
