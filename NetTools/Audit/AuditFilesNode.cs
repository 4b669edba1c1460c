/*
 * A tree node that lists a pump's audit files as AuditFileNode children. Activation asks the model
 * to refresh the list and listens once to AuditDownloadEvent. On success, the children are rebuilt
 * from the model's list on the UI thread. _auditFilesDownloaded stops repeat downloads until
 * Refresh clears it, and it stays false after a failed download.
 */
using System.Linq;
using NetTools.Model;
using NetTools.Pump;
using NetTools.Resources;
using NetTools.Utility.Extensions;
using WeifenLuo.WinFormsUI.Docking;

namespace NetTools.Audit
{
    public class AuditFilesNode : PumpChildNode
    {
        private bool _auditFilesDownloaded;

        public AuditFilesNode(IModel model, DockPanel dockPanel, PumpNode pump) : base(model, dockPanel, pump)
        {
            _auditFilesDownloaded = false;
            Text = AppResource.AuditFilesNode_Title;
            ToolTipText = AppResource.AuditFilesNode_ToolTipText;
            this.AddContextMenuItem(AppResource.Menu_Refresh, Refresh);
        }

        public override void Activate()
        {
            if (_auditFilesDownloaded)
                return;

            DownloadAuditFiles();
        }

        public override void Deactivate()
        {
            base.Deactivate();
            // Unsubscribing stops a pending completion from updating this node after it is left.
            Model.AuditDownloadEvent -= DownloadAuditFiles_Completed;
        }

        private void Refresh()
        {
            _auditFilesDownloaded = false;
            DownloadAuditFiles();
        }

        private void DownloadAuditFiles()
        {
            // The handler is subscribed before the request, so a completion raised during the call
            // is still received.
            Model.AuditDownloadEvent += DownloadAuditFiles_Completed;
            // A false return means no download started, so the handler is removed and no progress
            // is shown.
            if (!Model.RefreshAuditFileList(PumpNode.Ip))
            {
                Model.AuditDownloadEvent -= DownloadAuditFiles_Completed;
                return;
            }
            ShowProgress(AppResource.AuditFilesNode_Downloading);
        }

        private void DownloadAuditFiles_Completed(object sender, bool e)
        {
            // The handler removes itself first, so it stays off until DownloadAuditFiles
            // subscribes it again.
            Model.AuditDownloadEvent -= DownloadAuditFiles_Completed;

            // On failure the flag stays false, so the next Activate tries again.
            if (!e)
            {
                HideProgress();
                return;
            }
            _auditFilesDownloaded = true;

            // The event may arrive off the UI thread, so BeginInvoke queues the rebuild on the
            // tree's thread.
            if (TreeView.InvokeRequired)
            {
                TreeView.BeginInvoke(new System.Action(UpdateAuditFileList));
                return;
            }
            UpdateAuditFileList();
        }

        private void UpdateAuditFileList()
        {
            ToolTipText = AppResource.AuditFilesNode_AuditFiles;
            try
            {
                TreeView.SuspendLayout();
                Nodes.Clear();

                // Each file's position in the list becomes its node's index; for example, the
                // third entry gets index 2.
                var nodes = Model.GetAuditFileList(PumpNode.Ip)
                    .Select((item, index) => new AuditFileNode(Model, DockPanel, PumpNode, item, index))
                    .Cast<System.Windows.Forms.TreeNode>().ToArray();

                Nodes.AddRange(nodes);
                Expand();
            }
            finally
            {
                TreeView.ResumeLayout();
                // Placed in the finally so progress is hidden even if building the list throws.
                HideProgress();
            }
        }
    }
}
