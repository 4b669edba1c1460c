/*
 * Tree node for one pump recipe that opens the recipe in a document view, keyed by the index the
 * pump reported for it.
 */
using NetTools.Model;
using NetTools.Pump;
using WeifenLuo.WinFormsUI.Docking;

namespace NetTools.Recipe {
  public class RecipeNode : PumpChildNode {
    private readonly int _recipeIndex;
    private RecipeView _recipeView;

    public RecipeNode(IModel model, DockPanel dockPanel, PumpNode pumpNode, string title, int index)
      : base(model, dockPanel, pumpNode) {
      _recipeIndex = index;
      Text = title;
      ToolTipText = Resources.AppResource.RecipeNode_ToolTip;
    }

    public override void Activate() {
      // A null view, or one that has been closed and disposed, falls through, so activating again
      // after closing builds a new view.
      if (_recipeView?.IsDisposed == false) {
        _recipeView.Focus();
        return;
      }

      _recipeView = new RecipeView(Model, DockPanel, PumpNode, Text, _recipeIndex);
      _recipeView.Start();
    }
  }
}
