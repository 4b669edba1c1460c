/*
 * Docked tree of discovered pumps that starts a network scan when built and rescans on Refresh.
 * The model's pump-found event adds a node on success and removes the node with the same address
 * on failure, marshalling to the UI thread with a blocking Invoke. Double-click or Enter activates
 * the chosen node.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using NetTools.Model;
using NetTools.Model.Pump;
using WeifenLuo.WinFormsUI.Docking;

namespace NetTools.Pump {
    public partial class PumpView : DockContent {
        private delegate void SafePumpNode(PumpNode pump);
        private readonly IModel _model;
        private readonly DockPanel _dockPanel;

        public PumpView(IModel model, DockPanel dockPanel) {
            InitializeComponent();
            _model = model;
            _model.ModelNetworkPumpFoundEvent += Model_ModelNetworkPumpFoundEvent;
            _model.Scan();
            _dockPanel = dockPanel;
        }

        private void Model_ModelNetworkPumpFoundEvent(object sender, NetworkPumpEventArgs e) {
            if (!e.Success && InvokeRequired) {
                // The lost pump's node is looked up on the UI thread.
                Invoke(new EventHandler<NetworkPumpEventArgs>(Model_ModelNetworkPumpFoundEvent), sender, e);
                return;
            }
            if (e.Success) {
                AddPumpToTreeview(new PumpNode(_dockPanel, _model, e.Pump));
                return;
            }
            // Remove stale pump nodes
            var node = treeView.Nodes.OfType<PumpNode>().FirstOrDefault(x=>x.Ip.Equals(e.Pump.IpInfo.IpAddress));
            RemovePumpFromTreeview(node);
        }

        private void AddPumpToTreeview(PumpNode pump) {
            if (InvokeRequired) {
                var func = new SafePumpNode(AddPumpToTreeview);
                // Invoke re-enters this method on the UI thread and blocks the calling thread
                // until the node is added.
                Invoke(func, pump);
                return;
            }

            treeView.Nodes.Add(pump);
        }

        private void RemovePumpFromTreeview(PumpNode pump) {
            if (InvokeRequired) {
                var func = new SafePumpNode(RemovePumpFromTreeview);
                Invoke(func, pump);
                return;
            }

            if (pump != null) {
                // Deactivating first removes the node's and its children's model event handlers
                // and progress dialogs before it leaves the tree.
                pump.Deactivate();
                treeView.Nodes.Remove(pump);
            }
        }

        private void refreshToolStripMenuItem_Click(object sender, EventArgs e) {
            // Every pump node is deactivated before the tree is cleared; pumps come back through
            // the found event after the rescan.
            foreach (var node in treeView.Nodes) {
                (node as PumpChildNode)?.Deactivate();
            }

            treeView.Nodes.Clear();
            _model.Scan();
        }

        private void treeView_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
            if (e.KeyCode == Keys.Return) {
                ActivateNode(treeView.SelectedNode);
            }
        }

        private void treeView_NodeMouseDoubleClick(object sender, System.Windows.Forms.TreeNodeMouseClickEventArgs e) {
            ActivateNode(e.Node);
        }

        private void ActivateNode(TreeNode node)
        {
            (node as PumpChildNode)?.Activate();
        }
    }
}
