using System;
using Newtonsoft.Json.Linq;

namespace NetTools.Render.Data.Audit
{
    public static class AuditConverter
    {
        public static JToken Convert(JToken auditJson)
        {
            if (auditJson == null) throw new ArgumentNullException(nameof(auditJson));

            var events = new JArray();

            var loggerReport = new JObject
            {
                ["Events"] = events
            };

            if (!(auditJson["Events"] is JArray auditEvents))
            {
                throw new MissingFieldException("Required JArray 'Events' not present");
            }

            foreach (var auditEvent in auditEvents)
            {
                if (!(auditEvent is JObject eventObj))
                {
                    throw new ArrayTypeMismatchException();
                }
                ConvertEvent(eventObj, events);
            }

            return loggerReport;
        }

        private static void ConvertEvent(JToken sourceEvent, JArray auditEvents)
        {
            var eventObj = new JObject();
            var source = sourceEvent.First as JProperty;
            eventObj["Title"] = source?.Name;
            eventObj["Time"] = null;

            if (source?.First is JObject propObj)
            {
                foreach (var prop in propObj.Properties())
                {
                    var dt = ParseDataType.ParseDateTime(prop.Value.ToString());
                    eventObj[prop.Name] = dt != null ? dt.Value : prop.Value;
                }
            }

            auditEvents.Add(eventObj);
        }
    }
}
