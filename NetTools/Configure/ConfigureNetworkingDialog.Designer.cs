namespace NetTools.Configure
{
    partial class ConfigureNetworkingDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigureNetworkingDialog));
            this.grpEthernet = new System.Windows.Forms.GroupBox();
            this.macAddress = new FlexFieldControlLib.MacAddressControl();
            this.lMacAddress = new System.Windows.Forms.Label();
            this.rDhcpOff = new System.Windows.Forms.RadioButton();
            this.lDhcp = new System.Windows.Forms.Label();
            this.rDhcpOn = new System.Windows.Forms.RadioButton();
            this.ipAddress = new FlexFieldControlLib.IpAddressControl();
            this.tHostname = new System.Windows.Forms.TextBox();
            this.lIp = new System.Windows.Forms.Label();
            this.lHostname = new System.Windows.Forms.Label();
            this.ipSubnet = new FlexFieldControlLib.IpAddressControl();
            this.lSubnet = new System.Windows.Forms.Label();
            this.ipGateway = new FlexFieldControlLib.IpAddressControl();
            this.lGateway = new System.Windows.Forms.Label();
            this.ipPrimaryDns = new FlexFieldControlLib.IpAddressControl();
            this.lSecondaryDns = new System.Windows.Forms.Label();
            this.lPrimaryDns = new System.Windows.Forms.Label();
            this.ipSecondaryDns = new FlexFieldControlLib.IpAddressControl();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.lblStatus = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.grpEthernet.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpEthernet
            // 
            resources.ApplyResources(this.grpEthernet, "grpEthernet");
            this.grpEthernet.Controls.Add(this.macAddress);
            this.grpEthernet.Controls.Add(this.lMacAddress);
            this.grpEthernet.Controls.Add(this.rDhcpOff);
            this.grpEthernet.Controls.Add(this.lDhcp);
            this.grpEthernet.Controls.Add(this.rDhcpOn);
            this.grpEthernet.Controls.Add(this.ipAddress);
            this.grpEthernet.Controls.Add(this.tHostname);
            this.grpEthernet.Controls.Add(this.lIp);
            this.grpEthernet.Controls.Add(this.lHostname);
            this.grpEthernet.Controls.Add(this.ipSubnet);
            this.grpEthernet.Controls.Add(this.lSubnet);
            this.grpEthernet.Controls.Add(this.ipGateway);
            this.grpEthernet.Controls.Add(this.lGateway);
            this.grpEthernet.Controls.Add(this.ipPrimaryDns);
            this.grpEthernet.Controls.Add(this.lSecondaryDns);
            this.grpEthernet.Controls.Add(this.lPrimaryDns);
            this.grpEthernet.Controls.Add(this.ipSecondaryDns);
            this.grpEthernet.Name = "grpEthernet";
            this.grpEthernet.TabStop = false;
            // 
            // macAddress
            // 
            this.macAddress.AllowInternalTab = false;
            this.macAddress.AutoHeight = true;
            this.macAddress.BackColor = System.Drawing.SystemColors.Window;
            this.macAddress.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.macAddress.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.macAddress, "macAddress");
            this.macAddress.Name = "macAddress";
            this.macAddress.ReadOnly = false;
            // 
            // lMacAddress
            // 
            resources.ApplyResources(this.lMacAddress, "lMacAddress");
            this.lMacAddress.Name = "lMacAddress";
            // 
            // rDhcpOff
            // 
            resources.ApplyResources(this.rDhcpOff, "rDhcpOff");
            this.rDhcpOff.Name = "rDhcpOff";
            this.rDhcpOff.UseVisualStyleBackColor = true;
            // 
            // lDhcp
            // 
            resources.ApplyResources(this.lDhcp, "lDhcp");
            this.lDhcp.Name = "lDhcp";
            // 
            // rDhcpOn
            // 
            resources.ApplyResources(this.rDhcpOn, "rDhcpOn");
            this.rDhcpOn.Checked = true;
            this.rDhcpOn.Name = "rDhcpOn";
            this.rDhcpOn.TabStop = true;
            this.rDhcpOn.UseVisualStyleBackColor = true;
            this.rDhcpOn.CheckedChanged += new System.EventHandler(this.rDhcpOn_CheckedChanged);
            // 
            // ipAddress
            // 
            this.ipAddress.AllowInternalTab = false;
            this.ipAddress.AutoHeight = true;
            this.ipAddress.BackColor = System.Drawing.SystemColors.Window;
            this.ipAddress.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ipAddress.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.ipAddress, "ipAddress");
            this.ipAddress.Name = "ipAddress";
            this.ipAddress.ReadOnly = false;
            // 
            // tHostname
            // 
            resources.ApplyResources(this.tHostname, "tHostname");
            this.tHostname.Name = "tHostname";
            // 
            // lIp
            // 
            resources.ApplyResources(this.lIp, "lIp");
            this.lIp.Name = "lIp";
            // 
            // lHostname
            // 
            resources.ApplyResources(this.lHostname, "lHostname");
            this.lHostname.Name = "lHostname";
            // 
            // ipSubnet
            // 
            this.ipSubnet.AllowInternalTab = false;
            this.ipSubnet.AutoHeight = true;
            this.ipSubnet.BackColor = System.Drawing.SystemColors.Window;
            this.ipSubnet.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ipSubnet.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.ipSubnet, "ipSubnet");
            this.ipSubnet.Name = "ipSubnet";
            this.ipSubnet.ReadOnly = false;
            // 
            // lSubnet
            // 
            resources.ApplyResources(this.lSubnet, "lSubnet");
            this.lSubnet.Name = "lSubnet";
            // 
            // ipGateway
            // 
            this.ipGateway.AllowInternalTab = false;
            this.ipGateway.AutoHeight = true;
            this.ipGateway.BackColor = System.Drawing.SystemColors.Window;
            this.ipGateway.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ipGateway.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.ipGateway, "ipGateway");
            this.ipGateway.Name = "ipGateway";
            this.ipGateway.ReadOnly = false;
            // 
            // lGateway
            // 
            resources.ApplyResources(this.lGateway, "lGateway");
            this.lGateway.Name = "lGateway";
            // 
            // ipPrimaryDns
            // 
            this.ipPrimaryDns.AllowInternalTab = false;
            this.ipPrimaryDns.AutoHeight = true;
            this.ipPrimaryDns.BackColor = System.Drawing.SystemColors.Window;
            this.ipPrimaryDns.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ipPrimaryDns.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.ipPrimaryDns, "ipPrimaryDns");
            this.ipPrimaryDns.Name = "ipPrimaryDns";
            this.ipPrimaryDns.ReadOnly = false;
            // 
            // lSecondaryDns
            // 
            resources.ApplyResources(this.lSecondaryDns, "lSecondaryDns");
            this.lSecondaryDns.Name = "lSecondaryDns";
            // 
            // lPrimaryDns
            // 
            resources.ApplyResources(this.lPrimaryDns, "lPrimaryDns");
            this.lPrimaryDns.Name = "lPrimaryDns";
            // 
            // ipSecondaryDns
            // 
            this.ipSecondaryDns.AllowInternalTab = false;
            this.ipSecondaryDns.AutoHeight = true;
            this.ipSecondaryDns.BackColor = System.Drawing.SystemColors.Window;
            this.ipSecondaryDns.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ipSecondaryDns.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.ipSecondaryDns, "ipSecondaryDns");
            this.ipSecondaryDns.Name = "ipSecondaryDns";
            this.ipSecondaryDns.ReadOnly = false;
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnSave
            // 
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Name = "btnSave";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // lblStatus
            // 
            resources.ApplyResources(this.lblStatus, "lblStatus");
            this.lblStatus.Name = "lblStatus";
            // 
            // ConfigureNetworkingDialog
            // 
            this.AcceptButton = this.btnSave;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.grpEthernet);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "ConfigureNetworkingDialog";
            this.Load += new System.EventHandler(this.ConfigureNetworkingDialog_Load);
            this.grpEthernet.ResumeLayout(false);
            this.grpEthernet.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox grpEthernet;
        private System.Windows.Forms.RadioButton rDhcpOff;
        private System.Windows.Forms.RadioButton rDhcpOn;
        private System.Windows.Forms.Label lGateway;
        private FlexFieldControlLib.IpAddressControl ipGateway;
        private System.Windows.Forms.Label lSubnet;
        private FlexFieldControlLib.IpAddressControl ipSubnet;
        private System.Windows.Forms.Label lIp;
        private FlexFieldControlLib.IpAddressControl ipAddress;
        private System.Windows.Forms.TextBox tHostname;
        private System.Windows.Forms.Label lHostname;
        private System.Windows.Forms.Label lSecondaryDns;
        private FlexFieldControlLib.IpAddressControl ipSecondaryDns;
        private System.Windows.Forms.Label lPrimaryDns;
        private FlexFieldControlLib.IpAddressControl ipPrimaryDns;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Label lDhcp;
        private FlexFieldControlLib.MacAddressControl macAddress;
        private System.Windows.Forms.Label lMacAddress;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.ToolTip toolTip;
    }
}
