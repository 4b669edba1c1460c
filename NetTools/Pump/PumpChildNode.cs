/*
 * Base for pump tree nodes, holding the shared model, dock panel and owning pump node, plus a
 * progress indicator bound to the dock panel. Activate is a no-op hook run on double-click or
 * Enter. Deactivate hides progress and recurses through child nodes of this type.
 */
using System.Windows.Forms;
using NetTools.Model;
using NetTools.Utility;
using WeifenLuo.WinFormsUI.Docking;

namespace NetTools.Pump {
  public abstract class PumpChildNode : TreeNode {
    protected readonly DockPanel DockPanel;
    protected readonly IModel Model;
    protected readonly PumpNode PumpNode;
    private readonly ProgressIndicator _progressIndicator;
    protected PumpChildNode(IModel model, DockPanel dockPanel, PumpNode pumpNode) {
      DockPanel = dockPanel;
      Model = model;
      PumpNode = pumpNode;
      _progressIndicator = new ProgressIndicator(dockPanel);
    }

    protected void SetBusyCursor() {
      _progressIndicator.SetBusyCursor();
    }

    protected void SetNormalCursor() {
      _progressIndicator.SetNormalCursor();
    }

    protected void ShowProgress(string message) {
      _progressIndicator.ShowProgressDialog(message);
    }

    protected void HideProgress() {
      _progressIndicator.HideProgressDialog();
    }

    public virtual void Activate() { } // Do nothing. Descendants can override.

    public virtual void Deactivate() {
      _progressIndicator.HideProgressDialog();
      foreach (var child in Nodes) {
        // Children of other node types are skipped; pump child nodes deactivate their own subtrees
        // in turn.
        if (!(child is PumpChildNode node)) {
          continue;
        }

        node.Deactivate();
      }
    }
  }
}
