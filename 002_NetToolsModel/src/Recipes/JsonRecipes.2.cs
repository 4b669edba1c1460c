using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;
 
namespace NetTools.Model.Recipes
{
  public class JsonRecipes
  {
    public List<RecipeItem> Deserialise( string file )
    {
      var recipesJson = Common.Utility.JsonUtility.Parse( file );
      var versions      = recipesJson["Versions"];

      var userRecipesJson = recipesJson["UserRecipes"];
      if( userRecipesJson == null )
      {
        userRecipesJson = new JArray();
      }

      var userRecipes = userRecipesJson.ToList();

      var recipes = new List<RecipeItem>();

      foreach( var recipe in userRecipes )
      {
        var item = recipe.ToObject<RecipeItem>();

        if( item == null ) continue;

        item.JsonData = BuildRecipeJson( recipe, versions );

        recipes.Add( item );
      }

      return recipes;
    }

    private static JToken BuildRecipeJson( JToken recipe, JToken versions )
    {
      return new JObject
      {
        ["Versions"] = versions,
        ["Recipe"] = recipe
      };
    }
  }
}
