/*
 * Tree node that downloads a pump's recipe list on first activation or on Refresh and fills itself
 * with one recipe child per entry. It listens to the model's recipe download event only while a
 * request is pending, ignores results for other pumps, and rebuilds on the tree's UI thread. A
 * progress dialog is shown from the request until the rebuild finishes.
 */
using System;
using System.Collections.Generic;
using NetTools.Utility.Extensions;
using NetTools.Model;
using NetTools.Model.Pump;
using NetTools.Pump;
using WeifenLuo.WinFormsUI.Docking;

namespace NetTools.Recipe {
  public class RecipesNode : PumpChildNode {
    private bool _recipesDownloaded;

    public RecipesNode(IModel model, DockPanel dockPanel, PumpNode pumpNode) : base(model, dockPanel, pumpNode) {
      _recipesDownloaded = false;
      Text = Resources.AppResource.RecipesNode_Title;
      ToolTipText = Resources.AppResource.RecipesNode_ToolTip;
      this.AddContextMenuItem(Resources.AppResource.Menu_Refresh, Refresh);
    }

    public override void Activate() {
      // Only the first activation downloads; after that the existing children stay until Refresh
      // clears the flag.
      if (_recipesDownloaded) {
        return;
      }

      DownloadRecipeList();
    }

    public override void Deactivate() {
      base.Deactivate();
      Model.RecipesDownloadEvent -= DownloadRecipeList_Completed;
    }

    private void Refresh() {
      _recipesDownloaded = false;
      DownloadRecipeList();
    }

    private void DownloadRecipeList() {
      Model.RecipesDownloadEvent += DownloadRecipeList_Completed;
      // If the model does not start the request, the handler is removed at once and no progress
      // dialog is shown.
      if (!Model.RefreshRecipeList(PumpNode.Ip)) {
        Model.RecipesDownloadEvent -= DownloadRecipeList_Completed;
        return;
      }

      ShowProgress(Resources.AppResource.RecipesNode_DownloadingRecipes);
    }

    private void DownloadRecipeList_Completed(object sender, RecipesDownloadEventArgs e) {
      // Every recipes node subscribes to the same model event, so results for another address are
      // skipped and this handler stays subscribed.
      if (!e.Ip.Equals(PumpNode.Pump.IpInfo.IpAddress)) {
        return;
      }

      Model.RecipesDownloadEvent -= DownloadRecipeList_Completed;
      _recipesDownloaded = true;
      if (TreeView.InvokeRequired) {
        TreeView.BeginInvoke(new Action(() => { UpdateRecipeList(e.RecipeList); }));
        return;
      }

      UpdateRecipeList(e.RecipeList);
    }

    private void UpdateRecipeList(IEnumerable<KeyValuePair<int, string>> recipeList) {
      ToolTipText = Resources.AppResource.RecipesNode_PumpRecipes;
      try {
        TreeView.SuspendLayout();
        // Existing recipe children are cleared first, so a refresh replaces the list instead of
        // appending to it.
        Nodes.Clear();
        foreach (var recipe in recipeList) {
          Nodes.Add(new RecipeNode(Model, DockPanel, PumpNode, recipe.Value, recipe.Key));
        }

        Expand();
      } finally {
        TreeView.ResumeLayout();
        HideProgress();
      }
    }
  }
}
