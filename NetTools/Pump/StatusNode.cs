/*
 * Status tree node for a pump that sets only its title and tooltip and keeps the base no-op
 * Activate.
 */
using NetTools.Pump;
using NetTools.Model;
using WeifenLuo.WinFormsUI.Docking;

namespace NetTools.Pump {
  public class StatusNode : PumpChildNode {
    public StatusNode(IModel model, DockPanel dockPanel, PumpNode pumpNode) : base(model, dockPanel, pumpNode) {
      Text = Resources.AppResource.StatusNode_Title;
      ToolTipText = Resources.AppResource.StatusNode_ToolTip;
    }
  }
}
