/*
 * Turns recipe export text into RecipeItem objects. It parses the whole text, maps each entry of
 * UserRecipes onto a RecipeItem, and gives each item its own JSON, which pairs that entry with the
 * file's shared Versions block.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace NetTools.Model.Recipes
{
    public class JsonRecipes
    {
        public List<RecipeItem> Deserialise(string file)
        {
            JToken json = NetTools.Common.Utility.JsonUtility.Parse(file);

            var versions = json["Versions"];
            var recipes = json["UserRecipes"];
            // A missing UserRecipes array yields an empty list rather than an error.
            if (recipes == null)
            {
                recipes = new JArray();
            }
            List<RecipeItem> recipeItems = new List<RecipeItem>();
            foreach (var jToken in recipes)
            {
                RecipeItem recipeItem = jToken.ToObject<RecipeItem>();
                // Entries that convert to null are skipped, so the list can be shorter than the
                // array.
                if (recipeItem != null)
                {
                    recipeItem.JsonData = BuildRecipeJson(jToken, versions);
                    recipeItems.Add(recipeItem);
                }
            }

            return recipeItems;
        }

        private static JToken BuildRecipeJson(JToken recipe, JToken versions)
        {
            return new JObject
            {
                ["Versions"] = versions,
                ["Recipe"] = recipe
            };
        }
    }
}
