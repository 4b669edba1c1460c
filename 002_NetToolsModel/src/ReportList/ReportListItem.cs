/*
 * One report list entry, read from the lower-case JSON fields index and name.
 */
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
}
