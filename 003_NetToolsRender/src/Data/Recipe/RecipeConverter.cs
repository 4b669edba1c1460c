/*
 * Reshapes a recipe JSON token into an object holding Versions, Settings and Recipe. Convert uses
 * a nested "Recipe" property when present, else the whole token, and passes that body to
 * RecipeIngredientsConverter for the Settings and Recipe parts.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace NetTools.Render.Data.Recipe {
    public class RecipeConverter {
        private const string DevelopmentVersion = "Informal";

        public JToken Convert(JToken recipe) {
            if (recipe == null) {
                throw new ArgumentNullException(nameof(recipe));
            }

            var recipeData = recipe.SelectToken("$.Recipe") ?? recipe;
            if (recipeData == null) {
                throw new MissingFieldException("Recipe missing");
            }

            var ingredientsConverter = new RecipeIngredientsConverter(recipeData);

            dynamic result = new JObject();
            result.Versions = Versions(recipe);
            result.Settings = ingredientsConverter.Settings();
            result.Recipe = ingredientsConverter.Ingredients();
            return result;
        }

        private JToken Versions(JToken recipe) {
            dynamic recipeData = recipe.SelectToken("$.Versions");

            dynamic versions = new JObject();
            // Versions is read from the outer token even when the body is nested, and with no
            // Versions object at all each of the three fields becomes "Informal".
            versions.HMI = (string)recipeData?.HMI ?? DevelopmentVersion;
            versions.IoBoard = (string)recipeData?.IoBoard ?? DevelopmentVersion;
            versions.MainBoard = (string)recipeData?.MainBoard ?? DevelopmentVersion;
            return versions;
        }
    }
}
