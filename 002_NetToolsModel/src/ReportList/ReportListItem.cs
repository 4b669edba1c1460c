using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using NLog;

namespace NetTools.Model.ReportList
{
    public class ReportListItem
    {
        [JsonProperty("index")]
        public int Index { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }

    public class JsonReportList
    {
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();

        public List<ReportListItem> Deserialise(string json)
        {
            try
            {
                return JsonConvert.DeserializeObject<List<ReportListItem>>(json);
            }
            catch (Exception e)
            {
                Log.Error(e, nameof(Deserialise));
                return new List<ReportListItem>();
            }
        }
    }
}
