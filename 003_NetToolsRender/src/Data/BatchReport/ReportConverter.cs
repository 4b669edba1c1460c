/*
 * Builds a new report whose BatchReport object has Overview, Settings, Recipe and Events sections,
 * each produced by a helper type from a deep copy of the incoming report.
 */
using System;
using Newtonsoft.Json.Linq;
using NetTools.Render.Data.Recipe;

namespace NetTools.Render.Data.BatchReport {
    public class ReportConverter {
        public JToken Convert(JToken report) {
            if (report == null || !report.HasValues) {
                throw new ArgumentNullException(nameof(report));
            }

            // Helpers read a deep copy; a token that is not an object, such as an array, comes
            // back unchanged.
            if (!(report.DeepClone() is JObject anyReport)) {
                return report;
            }

            // Recursive descent finds Recipe at any depth under BatchReport; Json.NET's
            // SelectToken throws if several tokens match.
            var recipe = anyReport.SelectToken("BatchReport..Recipe");
            if (recipe == null) {
                throw new MissingFieldException("Recipe missing");
            }

            var recipeConverter = new RecipeIngredientsConverter(recipe);

            dynamic result = new JObject();
            result.BatchReport = new JObject();

            result.BatchReport.Overview = ReportOverview.Create(anyReport);
            result.BatchReport.Settings = recipeConverter.Settings();
            result.BatchReport.Recipe = recipeConverter.Ingredients();
            result.BatchReport.Events = ReportEvents.Create(anyReport);

            return result;
        }
    }
}
