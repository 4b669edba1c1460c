/*
 * Contract for requesting a pump's recipes through RecipesRequestEvent, listing a recipe's
 * ingredients as name and value pairs, and rendering a recipe to PDF or RTF.
 */
using System;
using System.Collections.Generic;
using NetTools.Model.Socket;
using NetTools.Model.WebDav;
using Newtonsoft.Json.Linq;

namespace NetTools.Model.Recipes
{
    public interface IRecipes
    {
        event EventHandler<RecipesRequestEventArgs> RecipesRequestEvent;

        bool Request(ISession session, IWebDav webDav);
        List<KeyValuePair<string, string>> Ingredients(RecipeItem recipe);
        void SaveAsPdf(JToken recipe, string filename, string username);
        string RenderAsRtf(JToken report, string username);
    }
}
