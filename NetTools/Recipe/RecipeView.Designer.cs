namespace NetTools.Recipe {
  partial class RecipeView {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecipeView));
      this.menuStrip = new System.Windows.Forms.MenuStrip();
      this.saveAsPDFToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.rtfTextBox = new NetTools.Controls.ReadOnlyRichTextBox();
      this.menuStrip.SuspendLayout();
      this.SuspendLayout();
      // 
      // menuStrip
      // 
      this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveAsPDFToolStripMenuItem});
      resources.ApplyResources(this.menuStrip, "menuStrip");
      this.menuStrip.Name = "menuStrip";
      // 
      // saveAsPDFToolStripMenuItem
      // 
      this.saveAsPDFToolStripMenuItem.Name = "saveAsPDFToolStripMenuItem";
      resources.ApplyResources(this.saveAsPDFToolStripMenuItem, "saveAsPDFToolStripMenuItem");
      this.saveAsPDFToolStripMenuItem.Click += new System.EventHandler(this.saveAsPDFToolStripMenuItem_Click);
      // 
      // rtfTextBox
      // 
      this.rtfTextBox.BackColor = System.Drawing.SystemColors.ControlLightLight;
      this.rtfTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.rtfTextBox.DetectUrls = false;
      resources.ApplyResources(this.rtfTextBox, "rtfTextBox");
      this.rtfTextBox.Name = "rtfTextBox";
      this.rtfTextBox.ReadOnly = true;
      this.rtfTextBox.ShortcutsEnabled = false;
      this.rtfTextBox.TabStop = false;
      // 
      // RecipeView
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.rtfTextBox);
      this.Controls.Add(this.menuStrip);
      this.DockAreas = ((WeifenLuo.WinFormsUI.Docking.DockAreas)(((((WeifenLuo.WinFormsUI.Docking.DockAreas.DockLeft | WeifenLuo.WinFormsUI.Docking.DockAreas.DockRight)
            | WeifenLuo.WinFormsUI.Docking.DockAreas.DockTop)
            | WeifenLuo.WinFormsUI.Docking.DockAreas.DockBottom)
            | WeifenLuo.WinFormsUI.Docking.DockAreas.Document)));
      this.MainMenuStrip = this.menuStrip;
      this.Name = "RecipeView";
      this.menuStrip.ResumeLayout(false);
      this.menuStrip.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    private System.Windows.Forms.MenuStrip menuStrip;
    private System.Windows.Forms.ToolStripMenuItem saveAsPDFToolStripMenuItem;
    private NetTools.Controls.ReadOnlyRichTextBox rtfTextBox;
  }
}
