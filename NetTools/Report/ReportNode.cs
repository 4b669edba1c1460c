/*
 * Tree node for one batch report. Activation asks the model for the report, with a progress window,
 * and opens it in a ReportView when the model's download event comes for this pump and report.
 */
using System;
using NetTools.Model;
using NetTools.Pump;
using NetTools.Resources;
using WeifenLuo.WinFormsUI.Docking;

namespace NetTools.Report
{
    /// <summary>
    /// Tree node for one report. _reportIndex is its position in the pump's list and is passed to
    /// the model, while Text identifies the report in download events.
    /// </summary>
    public class ReportNode : PumpChildNode
    {
        private readonly int _reportIndex;
        private ReportView _reportView;

        public ReportNode(IModel model, DockPanel dockPanel, PumpNode pumpNode, string title, int index) : base(model, dockPanel, pumpNode)
        {
            _reportIndex = index;
            Text = title;
            ToolTipText = AppResource.ReportNode_ToolTip;
        }

        /// <summary>
        /// Subscribes before calling GetReport, so an event raised during the call is not missed. A
        /// false return undoes the subscription and hides the progress window.
        /// </summary>
        public override void Activate()
        {
            if (_reportView?.IsDisposed == false)
            {
                _reportView.Focus();
                return;
            }

            Model.ReportDownloadEvent += Model_ReportDownloadEvent;
            ShowProgress(AppResource.ReportNode_Progress_LoadingReportFromPump);
            if (!Model.GetReport(PumpNode.Ip, _reportIndex))
            {
                Model.ReportDownloadEvent -= Model_ReportDownloadEvent;
                HideProgress();
            }
        }

        /// <summary>
        /// Leaving the node drops the subscription, so a download that finishes afterwards no
        /// longer opens a view.
        /// </summary>
        public override void Deactivate()
        {
            base.Deactivate();
            Model.ReportDownloadEvent -= Model_ReportDownloadEvent;
        }

        private void Model_ReportDownloadEvent(object sender, ReportDownloadEventArgs e)
        {
            // Events for other pumps, or for a report with a different name, are ignored and keep
            // the subscription. An event without a report item is accepted.
            if (!e.Ip.Equals(PumpNode.Ip) || (e.ReportItem != null && e.ReportItem.Name != Text))
            {
                return;
            }

            // Unsubscribing first makes one request open at most one view.
            Model.ReportDownloadEvent -= Model_ReportDownloadEvent;
            HideProgress();
            // Nothing opens when the download failed or the node is no longer in a tree.
            if (!e.Success || TreeView == null)
            {
                return;
            }

            // The event may arrive on another thread; the view is then created on the tree's UI
            // thread.
            if (TreeView.InvokeRequired)
            {
                TreeView.BeginInvoke(new Action(() => OpenReport(e)));
                return;
            }

            OpenReport(e);
        }

        private void OpenReport(ReportDownloadEventArgs e)
        {
            _reportView = new ReportView(Model, DockPanel, PumpNode, Text, e.ReportItem.Content);
            _reportView.Start();
        }
    }
}
