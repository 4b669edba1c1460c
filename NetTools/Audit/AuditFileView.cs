/*
 * Shows one audit text read-only as a docked view and exports it as a PDF through the model. The
 * constructor only stores its arguments, and Start must run before SaveAsPdf. The menu item and
 * the ISaveAsPdf interface share the same export path.
 */
using System;
using System.Windows.Forms;
using NetTools.Model;
using NetTools.Pump;
using NetTools.Resources;
using NetTools.Utility;
using WeifenLuo.WinFormsUI.Docking;

namespace NetTools.Audit
{
	public interface ISaveAsPdf
	{
		void SaveAsPdf();
	}

	public class AuditFileView : DockContent, ISaveAsPdf
    {
		private readonly IModel _model;
		private readonly DockPanel _dockpanel;
        private readonly PumpNode _pump;
		private readonly string _title;
	    private readonly int _index;
	    private readonly string _content;
	    private string _name;

		private System.ComponentModel.IContainer components;
		private MenuStrip menuStrip;
		private ToolStripMenuItem saveAsPDFToolStripMenuItem;
		private TextBox textBox;

		#region Constructor

		public AuditFileView(IModel model, DockPanel dockPanel, PumpNode pump, string title, int index, string content)
        {
			InitializeComponent();

		    _model = model;
			_dockpanel = dockPanel;
		    _pump = pump;
			_title = title;
			_index = index;
		    _content = content;
		}

		#endregion

		public void Start()
		{
			// This runs before Text is overwritten, so _name keeps the resource title that
			// SaveAsPdf passes on. Until Start runs, _name is null.
			_name = Text;
			Text = Format.TitleWithPumpName(_title, _pump);
			textBox.Text = _content;
			Show(_dockpanel, DockState.Document);
		}

	    private void saveAsPDFToolStripMenuItem_Click(object sender, EventArgs e)
	    {
            SaveAsPdf();
	    }

	    public void SaveAsPdf()
	    {
            UserInteraction.SaveAsPdf(AppResource.AuditFileView_SaveAuditAsPdf, _name, _title, true, (filename) =>
            {
                // The filename comes from the callback. The pump is addressed by its IP and the
                // audit entry by _index.
                _model.SaveAuditAsPdf(_pump.Ip, _index, filename, _model.GetLoginUsername());
            });
	    }

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AuditFileView));
			menuStrip = new MenuStrip();
			saveAsPDFToolStripMenuItem = new ToolStripMenuItem();
			textBox = new TextBox();
			menuStrip.SuspendLayout();
			SuspendLayout();
			//
			// menuStrip
			//
			menuStrip.Items.AddRange(new ToolStripItem[] { saveAsPDFToolStripMenuItem });
			resources.ApplyResources(menuStrip, "menuStrip");
			menuStrip.Name = "menuStrip";
			//
			// saveAsPDFToolStripMenuItem
			//
			saveAsPDFToolStripMenuItem.Name = "saveAsPDFToolStripMenuItem";
			resources.ApplyResources(saveAsPDFToolStripMenuItem, "saveAsPDFToolStripMenuItem");
			saveAsPDFToolStripMenuItem.Click += new EventHandler(saveAsPDFToolStripMenuItem_Click);
			//
			// textBox
			//
			textBox.BackColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(textBox, "textBox");
			textBox.Name = "textBox";
			textBox.ReadOnly = true;
			textBox.TabStop = false;
			//
			// AuditFileView
			//
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(textBox);
			Controls.Add(menuStrip);
			DockAreas = DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom | DockAreas.Document;
			MainMenuStrip = menuStrip;
			Name = "AuditFileView";
			menuStrip.ResumeLayout(false);
			menuStrip.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
