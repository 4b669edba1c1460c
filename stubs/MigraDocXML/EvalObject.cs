/*
 * Stand-in for EvalScript's EvalObject, which no registry serves: the data source that a layout
 * reads its values from, parsed from JSON text.
 */
using Newtonsoft.Json.Linq;

namespace EvalScript.Evaluating
{
    public class EvalObject
    {
        private EvalObject(JToken data)
        {
            Data = data;
        }

        public JToken Data { get; }

        public static EvalObject PopulateFromJson(string json)
        {
            return new EvalObject(JToken.Parse(json));
        }
    }
}
