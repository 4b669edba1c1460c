/*
 * A tree node for one audit file. It downloads the file's content on first activation, caches it,
 * and opens it in a docked AuditFileView. Later activations focus the open view instead of
 * downloading again.
 */
using NetTools.Model;
using NetTools.Pump;
using NetTools.Resources;
using WeifenLuo.WinFormsUI.Docking;

namespace NetTools.Audit
{
    public class AuditFileNode : PumpChildNode
    {
        private readonly int _auditFileIndex;
        private AuditFileView _auditFileView;

        private string _content;

        public AuditFileNode(IModel model, DockPanel dockPanel, PumpNode pumpNode, string title, int index) : base(model, dockPanel, pumpNode)
        {
            _auditFileIndex = index;
            Text = title;
            ToolTipText = AppResource.AuditFileNode_ToolTipText;
        }

        public override void Activate()
        {
            // With no view the expression is null rather than false, so only a live, undisposed
            // view is focused.
            if (_auditFileView?.IsDisposed == false)
            {
                _auditFileView.Focus();
                return;
            }

            // The content is fetched only once. If the download throws, _content stays null, so
            // the next activation retries.
            if (_content == null)
            {
                DownloadAuditFile();
            }

            // Empty content opens no view, and because it is not null it is not downloaded again.
            if (!string.IsNullOrEmpty(_content))
            {
                _auditFileView = new AuditFileView(Model, DockPanel, PumpNode, Text, _auditFileIndex, _content);
                _auditFileView.Start();
            }
        }

        private void DownloadAuditFile()
        {
            try
            {
                // Placed inside the try so the finally restores the cursor even if the request
                // throws.
                SetBusyCursor();
                _content = Model.GetAuditFile(PumpNode.Ip, Index).Content;
            }
            finally
            {
                SetNormalCursor();
            }
        }
    }
}
