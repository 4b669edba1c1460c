using System;
using System.Collections.Generic;
using System.Net;

namespace NetTools.Model.Pump
{
  public class RecipesDownloadEventArgs : EventArgs
  {
    public RecipesDownloadEventArgs( IPAddress ip, List<KeyValuePair<int, string>> recipeList )
    {
      Ip = ip;
      RecipeList = recipeList;
    }

    public readonly IPAddress Ip;

    public List<KeyValuePair<int, string>> RecipeList { get; }
  }
}
