namespace NetTools.Help
{
    partial class About
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(About));
            this.btnOk = new System.Windows.Forms.Button();
            this.lstAbout = new System.Windows.Forms.ListView();
            this.colName = new System.Windows.Forms.ColumnHeader();
            this.colValue = new System.Windows.Forms.ColumnHeader();
            this.lnkRalberenRaldatro = new System.Windows.Forms.LinkLabel();
            this.imgRalberenRaldatro = new System.Windows.Forms.PictureBox();
            this.imgBrilera = new System.Windows.Forms.PictureBox();
            this.btnCopy = new System.Windows.Forms.Button();
            this.btnLicences = new System.Windows.Forms.Button();
            this.rtfTextBox = new System.Windows.Forms.RichTextBox();
            ((System.ComponentModel.ISupportInitialize)(this.imgRalberenRaldatro)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgBrilera)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // lstAbout
            // 
            resources.ApplyResources(this.lstAbout, "lstAbout");
            this.lstAbout.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colName,
            this.colValue});
            this.lstAbout.FullRowSelect = true;
            this.lstAbout.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lstAbout.HideSelection = false;
            this.lstAbout.Name = "lstAbout";
            this.lstAbout.UseCompatibleStateImageBehavior = false;
            this.lstAbout.View = System.Windows.Forms.View.Details;
            this.lstAbout.Resize += new System.EventHandler(this.lstAbout_Resize);
            // 
            // colName
            // 
            resources.ApplyResources(this.colName, "colName");
            // 
            // colValue
            // 
            resources.ApplyResources(this.colValue, "colValue");
            // 
            // lnkRalberenRaldatro
            // 
            resources.ApplyResources(this.lnkRalberenRaldatro, "lnkRalberenRaldatro");
            this.lnkRalberenRaldatro.Name = "lnkRalberenRaldatro";
            this.lnkRalberenRaldatro.TabStop = true;
            this.lnkRalberenRaldatro.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkRalberenRaldatro_LinkClicked);
            // 
            // imgRalberenRaldatro
            // 
            this.imgRalberenRaldatro.Image = global::NetTools.Properties.Resources.ralberen_raldatro_fluid_tech_group;
            resources.ApplyResources(this.imgRalberenRaldatro, "imgRalberenRaldatro");
            this.imgRalberenRaldatro.Name = "imgRalberenRaldatro";
            this.imgRalberenRaldatro.TabStop = false;
            // 
            // imgBrilera
            // 
            resources.ApplyResources(this.imgBrilera, "imgBrilera");
            this.imgBrilera.Image = global::NetTools.Properties.Resources.ralberen_raldatro_brilera;
            this.imgBrilera.Name = "imgBrilera";
            this.imgBrilera.TabStop = false;
            // 
            // btnCopy
            // 
            resources.ApplyResources(this.btnCopy, "btnCopy");
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.UseVisualStyleBackColor = true;
            this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            // 
            // btnLicences
            // 
            resources.ApplyResources(this.btnLicences, "btnLicences");
            this.btnLicences.Name = "btnLicences";
            this.btnLicences.UseVisualStyleBackColor = true;
            this.btnLicences.Click += new System.EventHandler(this.btnLicences_Click);
            // 
            // rtfTextBox
            // 
            resources.ApplyResources(this.rtfTextBox, "rtfTextBox");
            this.rtfTextBox.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.rtfTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.rtfTextBox.DetectUrls = false;
            this.rtfTextBox.Name = "rtfTextBox";
            this.rtfTextBox.ReadOnly = true;
            this.rtfTextBox.TabStop = false;
            // 
            // About
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnOk;
            this.Controls.Add(this.btnLicences);
            this.Controls.Add(this.imgBrilera);
            this.Controls.Add(this.imgRalberenRaldatro);
            this.Controls.Add(this.lnkRalberenRaldatro);
            this.Controls.Add(this.btnCopy);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.lstAbout);
            this.Controls.Add(this.rtfTextBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.KeyPreview = true;
            this.Name = "About";
            this.Load += new System.EventHandler(this.About_Load);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.About_KeyUp);
            ((System.ComponentModel.ISupportInitialize)(this.imgRalberenRaldatro)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgBrilera)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.ListView lstAbout;
        private System.Windows.Forms.ColumnHeader colName;
        private System.Windows.Forms.ColumnHeader colValue;
        private System.Windows.Forms.LinkLabel lnkRalberenRaldatro;
        private System.Windows.Forms.PictureBox imgRalberenRaldatro;
        private System.Windows.Forms.PictureBox imgBrilera;
        private System.Windows.Forms.Button btnCopy;
        private System.Windows.Forms.Button btnLicences;
        private System.Windows.Forms.RichTextBox rtfTextBox;
    }
}
