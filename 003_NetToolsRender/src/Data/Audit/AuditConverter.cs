/*
 * Builds a new audit object holding an "Events" array with one flattened entry per source event,
 * and the input tree is only read. Each source event must be an object whose first property names
 * the event and holds its details. Each detail then becomes a top-level property of the entry,
 * with date-time strings turned into DateTime values through ParseDataType.
 */
using Newtonsoft.Json.Linq;
using System;

namespace NetTools.Render.Data.Audit
{
    public static class AuditConverter
    {
        public static JToken Convert(JToken auditJson)
        {
            if (auditJson == null)
            {
                throw new ArgumentNullException(nameof(auditJson));
            }

            var auditEvents = new JArray();
            var converted = new JObject
            {
                ["Events"] = auditEvents,
            };

            var events = auditJson["Events"] as JArray;
            if (events == null)
            {
                throw new MissingFieldException("Required JArray 'Events' not present");
            }

            foreach (var token in events)
            {
                var sourceEvent = token as JObject;
                if (sourceEvent == null)
                {
                    // One non-object element stops the whole conversion, and no partial result is
                    // returned.
                    throw new ArrayTypeMismatchException();
                }

                ConvertEvent(sourceEvent, auditEvents);
            }

            return converted;
        }

        private static void ConvertEvent(JToken sourceEvent, JArray auditEvents)
        {
            var auditEvent = new JObject();

            // Only the first property is read, and any further properties of the source event are
            // ignored; an empty event gives a null Title.
            var sourceProperty = sourceEvent.First as JProperty;
            auditEvent["Title"] = sourceProperty?.Name;
            // Time sits right after Title and stays null unless the details carry a Time property,
            // which overwrites it.
            auditEvent["Time"] = null;

            // When the first property's value is not an object, the entry keeps only Title and
            // Time.
            if (sourceProperty?.First is JObject propertyDetails)
            {
                foreach (var property in propertyDetails.Properties())
                {
                    var dateTime = ParseDataType.ParseDateTime(property.Value.ToString());
                    auditEvent[property.Name] = dateTime.HasValue ? (JToken)dateTime.Value : property.Value;
                }
            }

            auditEvents.Add(auditEvent);
        }
    }
}
