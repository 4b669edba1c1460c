/*
 * Top-level tree node for one discovered pump, exposing its address and session username. First
 * activation opens a login window and listens for the model's login event. A successful login for
 * this pump's address replaces the children with info, recipes, reports and audit-file nodes and
 * adds a networking menu item. Configuring networking closes this pump's open info view and asks
 * the model to rescan the pump.
 */
using System.Net;
using System.Windows.Forms;
using NetTools.Configure;
using NetTools.Info;
using NetTools.Login;
using NetTools.Recipe;
using NetTools.Report;
using NetTools.Audit;
using NetTools.Utility.Extensions;
using NetTools.Model;
using NetTools.Model.Pump;
using WeifenLuo.WinFormsUI.Docking;

namespace NetTools.Pump {
  public class PumpNode : PumpChildNode {
    private bool _loggedIn;

    public NetworkPump Pump { get; }
    public IPAddress Ip { get; }
    public string Username => Pump?.Session?.Username ?? "";

    /// <summary>
    /// Passes null as the owning pump node, since this node is the pump itself.
    /// </summary>
    public PumpNode(DockPanel dockPanel, IModel model, NetworkPump pump) : base(model, dockPanel, null) {
      Pump = pump;
      Ip = pump.IpInfo.IpAddress;
      ToolTipText = Resources.AppResource.PumpNode_ToolTip;
      Text = pump.DisplayName;
    }

    public override void Activate() {
      if (_loggedIn) {
        return;
      }

      // The handler stays subscribed after login, once however often the login window opens;
      // Deactivate removes it.
      Model.ModelLoginEvent -= Model_ModelLoginEvent;
      Model.ModelLoginEvent += Model_ModelLoginEvent;
      var login = new LoginView(Model, Pump.IpInfo.IpAddress);
      login.ShowLogin();
    }

    public override void Deactivate() {
      base.Deactivate();
      Model.ModelLoginEvent -= Model_ModelLoginEvent;
    }

    private void Model_ModelLoginEvent(object sender, ModelLoginEventArgs e) {
      if (!e.Success) {
        return;
      }

      if (!e.Ip.Equals(Pump.IpInfo.IpAddress)) {
        return;
      }

      // Skips the rebuild when the node is no longer in a tree, because Load needs TreeView.
      if (TreeView == null) {
        return;
      }

      if (TreeView.InvokeRequired) {
        TreeView.BeginInvoke(new MethodInvoker(Load));
        return;
      }

      Load();
    }

    private void Load() {
      try {
        TreeView.SuspendLayout();
        // Once set, later activations return early without opening the login window.
        _loggedIn = true;
        Nodes.Clear();
        ToolTipText = Resources.AppResource.PumpNode_PumpConnected;
        this.AddContextMenuItem(Resources.AppResource.Menu_ConfigureNetworking, ConfigureNetworking);
        Nodes.Add(new InfoNode(Model, DockPanel, this));
        Nodes.Add(new RecipesNode(Model, DockPanel, this));
        Nodes.Add(new ReportsNode(Model, DockPanel, this));
        Nodes.Add(new AuditFilesNode(Model, DockPanel, this));
        Expand();
      } finally {
        TreeView.ResumeLayout();
      }
    }


    private void ConfigureNetworking() {
      var dialog = new ConfigureNetworkingDialog(Model, Pump);
      if (dialog.ShowDialog() != DialogResult.OK) {
        return;
      }

      // Close any open info views before updating. Info views are
      // invalidated when the network settings change.
      foreach (TreeNode node in TreeView.Nodes) {
        // Only the top-level node whose address matches this pump is searched, and only its first
        // info child is closed.
        if (!(node is PumpNode pumpNode) || !pumpNode.Ip.Equals(Pump.IpInfo.IpAddress)) {
          continue;
        }

        // Close the InfoNode view, if it's open
        foreach (var childNode in node.Nodes) {
          if (!(childNode is InfoNode infoNode)) {
            continue;
          }

          infoNode.CloseInfoView();
          break;
        }
      }

      Model.Rescan(Pump);
    }
  }
}
