using System;
using Newtonsoft.Json.Linq;
using NetTools.Render.Data.Recipe;

namespace NetTools.Render.Data.BatchReport {
    public class ReportConverter {
        public JToken Convert(JToken report) {
            if (report == null || !report.HasValues) {
                throw new ArgumentNullException(nameof(report));
            }

            if (!(report.DeepClone() is JObject anyReport)) {
                return report;
            }

            var recipe = anyReport.SelectToken("BatchReport..Recipe");
            if (recipe == null) {
                throw new System.MissingFieldException("Recipe missing");
            }

            var recipeConverter = new RecipeIngredientsConverter(recipe);

            dynamic @namespace = new JObject();
            @namespace.BatchReport = new JObject();

            @namespace.BatchReport.Overview = ReportOverview.Create(anyReport);
            @namespace.BatchReport.Settings = recipeConverter.Settings();
            @namespace.BatchReport.Recipe = recipeConverter.Ingredients();
            @namespace.BatchReport.Events = ReportEvents.Create(anyReport);

            return (JToken)@namespace;
        }
    }
}
