/*
 * Document window that renders one batch report to RTF for the pump's session user and shows it
 * read-only; the same JSON is kept for PDF export. The window closes instead of docking when
 * rendering yields nothing.
 */
using System;
using System.Windows.Forms;
using NLog;
using NetTools.Audit;
using NetTools.Controls;
using NetTools.Model;
using NetTools.Pump;
using NetTools.Resources;
using NetTools.Utility;
using Newtonsoft.Json.Linq;
using WeifenLuo.WinFormsUI.Docking;

namespace NetTools.Report
{
    /// <summary>
    /// Document window for one rendered report, which can also be exported to PDF.
    /// </summary>
    public class ReportView : DockContent, ISaveAsPdf
    {
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();
        private readonly IModel _model;
        private readonly DockPanel _dockPanel;
        private readonly PumpNode _pump;
        private readonly string _title;
        private readonly JToken _content;
        /// <summary>
        /// DetectUrls is off, so text in the report is not turned into links.
        /// </summary>
        private readonly ReadOnlyRichTextBox _rtfTextBox = new ReadOnlyRichTextBox { Dock = DockStyle.Fill, DetectUrls = false };

        public ReportView(IModel model, DockPanel dockPanel, PumpNode pump, string title, JToken content)
        {
            _model = model;
            _dockPanel = dockPanel;
            _pump = pump;
            _title = title;
            _content = content;

            var menuStrip = new MenuStrip();
            menuStrip.Items.Add(AppResource.ReportView_SaveReportAsPdf, null, (sender, e) => SaveAsPdf());
            Controls.Add(_rtfTextBox);
            Controls.Add(menuStrip);
            MainMenuStrip = menuStrip;
        }

        /// <summary>
        /// Sets the title and renders. The window docks only when the RTF has content; empty,
        /// whitespace-only or failed output closes it undocked.
        /// </summary>
        public void Start()
        {
            Text = Format.TitleWithPumpName(_title, _pump);
            var rtf = RenderReport();
            if (string.IsNullOrWhiteSpace(rtf))
            {
                Close();
                return;
            }

            _rtfTextBox.Rtf = rtf;
            Show(_dockPanel, DockState.Document);
        }

        /// <summary>
        /// When the model throws, logs the error, shows a warning and returns null, which Start
        /// treats like empty output.
        /// </summary>
        private string RenderReport()
        {
            try
            {
                // Renders for the pump node's user name, or for an empty name when there is no
                // node.
                return _model.RenderReportAsRtf(_content, _pump?.Username ?? "");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "RenderReport");
                MessageBox.Show(string.Format(AppResource.ReportView_FailedToRender, ex.Message),
                    AppResource.ReportView_RenderFailure, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }
        }

        /// <summary>
        /// The PDF uses the model's login user name rather than the pump node's user from the
        /// on-screen render, so the two can differ.
        /// </summary>
        public void SaveAsPdf()
        {
            UserInteraction.SaveAsPdf(AppResource.ReportView_SaveReportAsPdf, AppResource.ReportNode_ToolTip, _title, true,
                filename => _model.SaveReportAsPdf(_content, filename, _model.GetLoginUsername()));
        }
    }
}
