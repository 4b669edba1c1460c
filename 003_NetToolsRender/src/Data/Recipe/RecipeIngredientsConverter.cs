/*
 * Splits one recipe JSON object into a fixed list of displayed fields and a bag of all remaining
 * settings, after adding a derived Weight. The constructor works on a deep copy, so Settings and
 * Ingredients can be called in any order without changing the caller's token.
 */
using System.Linq;
using Newtonsoft.Json.Linq;

namespace NetTools.Render.Data.Recipe {
    /// <summary>
    /// Convert recipe/ingredients JSON object into HMI friendly object containing
    /// "ingredients", "settings" and calculated "weight" properties.
    /// </summary>
    public class RecipeIngredientsConverter {
        /// <summary>
        /// Fixed order of the Recipe section; every other top-level property, IsModified included,
        /// goes to Settings.
        /// </summary>
        private static readonly string[] VisibleIngredients = {
            "Name",
            "Volume",
            "Weight",
            "TubeSize",
            "Velocity",
            "Acceleration",
            "Deceleration",
            "AntiDrip",
            "StartDelay",
            "EndDelay",
            "Density",
            "VialWeight",
            "VialWeightTolerance",
            "WeighCheckFrequency",
            "FillLimitsIndicatorUpperLimit",
            "FillLimitsIndicatorLowerLimit",
            "AutoRecalibrationUpperLimit",
            "AutoRecalibrationLowerLimit",
            "RecalibrationReminder",
            "RecalibrationPause"
        };

        private readonly JToken _ingredients;

        public RecipeIngredientsConverter(JToken ingredients) {
            _ingredients = ingredients.DeepClone();
            // Replaces any incoming Weight; for example, Volume 10 and Density 1.2 give 12.
            _ingredients["Weight"] = CalculateWeight(_ingredients);
        }

        public JObject Settings() {
            var settings = new JObject();
            foreach (var property in _ingredients.OfType<JProperty>()) {
                if (!VisibleIngredients.Contains(property.Name)) {
                    settings[property.Name] = _ingredients[property.Name];
                }
            }

            return settings;
        }

        public JObject Ingredients() {
            var ingredients = new JObject();
            foreach (var name in VisibleIngredients) {
                ingredients[name] = _ingredients[name];
            }

            // A modified recipe shows its name with a leading asterisk, so "Syrup" becomes
            // "*Syrup".
            if ((bool?)_ingredients["IsModified"] == true) {
                ingredients["Name"] = "*" + (string)_ingredients["Name"];
            }

            return ingredients;
        }

        private static double? CalculateWeight(JToken ingredients) {
            // A missing Volume counts as 0, while a missing or zero Density yields null rather
            // than a zero weight.
            var volume = (double?)ingredients["Volume"] ?? 0;
            var density = (double?)ingredients["Density"];
            if (density == null || density == 0) {
                return null;
            }

            return volume * density;
        }
    }
}
