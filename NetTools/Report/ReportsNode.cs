/*
 * Tree node that lists a pump's batch reports from the model on first activation or on Refresh,
 * with one report child per entry.
 */
using System.Linq;
using System.Windows.Forms;
using NetTools.Model;
using NetTools.Pump;
using NetTools.Resources;
using NetTools.Utility.Extensions;
using WeifenLuo.WinFormsUI.Docking;

namespace NetTools.Report
{
    public class ReportsNode : PumpChildNode
    {
        /// <summary>
        /// Set after the first successful listing; until then every activation lists the reports
        /// again.
        /// </summary>
        private bool _reportsListed;

        public ReportsNode(IModel model, DockPanel dockPanel, PumpNode pumpNode) : base(model, dockPanel, pumpNode)
        {
            Text = AppResource.ReportsNode_Title;
            ToolTipText = AppResource.ReportsNode_ToolTip;
            this.AddContextMenuItem(AppResource.Menu_Refresh, Refresh);
        }

        /// <summary>
        /// Lists only until a listing succeeds; after that, only the Refresh menu item lists again.
        /// </summary>
        public override void Activate()
        {
            if (_reportsListed)
            {
                return;
            }

            Refresh();
        }

        private void Refresh()
        {
            try
            {
                SetBusyCursor();
                // The list is fetched before the tree is touched, so an exception here leaves the
                // old children in place. The finally block still restores the layout and the
                // cursor.
                var reports = Model.RefreshReportList(PumpNode.Ip);
                TreeView.SuspendLayout();
                Nodes.Clear();
                // Each child gets its position as its report index and the name as its title; for
                // example, the third name gets index 2.
                Nodes.AddRange(reports.Select((name, index) => new ReportNode(Model, DockPanel, PumpNode, name, index)).Cast<TreeNode>().ToArray());
                _reportsListed = true;
                Expand();
            }
            finally
            {
                TreeView.ResumeLayout();
                SetNormalCursor();
            }
        }
    }
}
