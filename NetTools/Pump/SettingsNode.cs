/*
 * Settings tree node for a pump that sets only its title and tooltip and keeps the base no-op
 * Activate.
 */
using NetTools.Model;
using WeifenLuo.WinFormsUI.Docking;

namespace NetTools.Pump {
    public class SettingsNode : PumpChildNode {
        public SettingsNode(IModel model, DockPanel dockPanel, PumpNode pumpNode) : base(model, dockPanel, pumpNode) {
            Text = Resources.AppResource.SettingsNode_Title;
            ToolTipText = Resources.AppResource.SettingsNode_ToolTip;
        }
    }
}
