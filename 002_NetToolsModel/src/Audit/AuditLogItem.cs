/*
 * Holds one audit log entry as a topic and its ordered name and value pairs.
 */
using System.Collections.Generic;

namespace NetTools.Model.Audit
{
    public class AuditLogItem
    {
        public string Topic { get; set; } = "";
        public List<KeyValuePair<string, string>> Items { get; set; } = new List<KeyValuePair<string, string>>();
    }
}
