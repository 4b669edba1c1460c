/*
 * A tree node for a pump's device information, opened in an InfoView.
 */
using NetTools.Model;
using NetTools.Pump;
using NetTools.Resources;
using WeifenLuo.WinFormsUI.Docking;

namespace NetTools.Info
{
    /// <summary>
    /// Tree node under a pump that keeps at most one InfoView open at a time.
    /// </summary>
    public class InfoNode : PumpChildNode
    {
        private InfoView _infoView;

        public InfoNode(IModel model, DockPanel dockPanel, PumpNode pumpNode) : base(model, dockPanel, pumpNode)
        {
            Text = AppResource.InfoNode_Title;
            ToolTipText = AppResource.InfoNode_ToolTip;
        }

        /// <summary>
        /// Focuses the view while it is still open. Otherwise, including after the user closed it,
        /// it makes and starts a new view.
        /// </summary>
        public override void Activate()
        {
            if (_infoView?.IsDisposed == false)
            {
                _infoView.Focus();
                return;
            }

            _infoView = new InfoView(Model, DockPanel, PumpNode);
            _infoView.Start();
        }

        /// <summary>
        /// Does nothing when no view was opened or the view is already disposed.
        /// </summary>
        public void CloseInfoView()
        {
            if (_infoView?.IsDisposed == false)
            {
                _infoView.Close();
            }
        }
    }
}
