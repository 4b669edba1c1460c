/*
 * Event data for a recipe request: the pump's address, which is fixed, and a recipe list that
 * starts empty and is replaced on success.
 */
using System;
using System.Collections.Generic;
using System.Net;

namespace NetTools.Model.Recipes
{
    public class RecipesRequestEventArgs : EventArgs
    {
        public RecipesRequestEventArgs(IPAddress ip)
        {
            Ip = ip;
            RecipeItems = new List<RecipeItem>();
        }

        public IPAddress Ip { get; }
        public List<RecipeItem> RecipeItems { get; set; }
    }
}
