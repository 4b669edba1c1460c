/*
 * Edits a pump's network settings: the form is filled from the pump's current IpInfo on load. Save
 * builds a new IpInfo from the controls and hands it to the model on a background worker. While
 * the call runs, SetBusy locks the inputs and buttons. The completion handler unlocks them, then
 * either shows the failure in the status label with details in its tooltip, or closes the dialog
 * with OK. The pump and model are fixed at construction and never replaced.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using NetTools.Model;
using NetTools.Model.Configure;
using NetTools.Model.Pump;
using NetTools.Resources;
using NLog;

namespace NetTools.Configure
{
    public partial class ConfigureNetworkingDialog : Form
    {
        private readonly NetworkPump _pump;
        private readonly IModel _model;

        public ConfigureNetworkingDialog(IModel model, NetworkPump pump)
        {
            InitializeComponent();
            _model = model;
            _pump = pump;
        }

        private void ConfigureNetworkingDialog_Load(object sender, EventArgs e)
        {
            SetStatus(string.Empty, string.Empty);
            Text = NetTools.Utility.Format.TitleWithPumpName(AppResource.ConfigureNetworkingDialog_Title, _pump);

            // Setting rDhcpOn first and rDhcpOff to its inverse keeps the pair consistent. A
            // change to rDhcpOn also raises its CheckedChanged handler.
            rDhcpOff.Checked = !(rDhcpOn.Checked = _pump.IpInfo.DhcpEnable);
            ipAddress.IpAddress = _pump.IpInfo.IpAddress;
            ipSubnet.IpAddress = _pump.IpInfo.Netmask;
            ipGateway.IpAddress = _pump.IpInfo.Gateway;
            ipPrimaryDns.IpAddress = _pump.IpInfo.Dns1;
            ipSecondaryDns.IpAddress = _pump.IpInfo.Dns2;
            tHostname.Text = _pump.IpInfo.Hostname;
            // The MAC address is shown with colons, so "AA-BB-CC-DD-EE-FF" becomes
            // "AA:BB:CC:DD:EE:FF". BuildSettings converts it back.
            macAddress.Text = _pump.IpInfo.MacAddress.Replace('-', ':');

            // Called after the fields are filled so the enabled state follows the loaded DHCP
            // setting.
            DisableIpInputsWhenDhcpEnabled();
        }

        private void rDhcpOn_CheckedChanged(object sender, EventArgs e)
        {
            DisableIpInputsWhenDhcpEnabled();
        }

        private void DisableIpInputsWhenDhcpEnabled()
        {
            // This runs first: inside grpEthernet only the labels, the DHCP radios and the
            // hostname box stay enabled, and the address fields then follow the DHCP setting.
            DisableAllControlsExceptHostname();
            var manualChecked = !rDhcpOn.Checked;
            ipAddress.Enabled = manualChecked;
            ipSubnet.Enabled = manualChecked;
            ipGateway.Enabled = manualChecked;
            ipPrimaryDns.Enabled = manualChecked;
            ipSecondaryDns.Enabled = manualChecked;
        }

        private void DisableAllControlsExceptHostname()
        {
            foreach (var control in grpEthernet.Controls.Cast<Control>())
            {
                control.Enabled = control is Label || control is RadioButton || control.Name == tHostname.Name;
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            var worker = new BackgroundWorker();
            // The settings are read from the controls here, on the UI thread. The request goes to
            // the pump's current address, while the address fields may hold a new one.
            var settings = BuildSettings();
            worker.DoWork += (_, args) => args.Result = _model.ConfigureNetworking(_pump.IpInfo.IpAddress, settings);
            worker.RunWorkerCompleted += ConfigureNetworkingCompleted;

            SetStatus(AppResource.ConfigureNetworkingDialog_Updating, AppResource.ConfigureNetworkingDialog_PleaseWait);
            // The controls are locked before the worker starts, so Save or Cancel can't be pressed
            // again while the request is in flight.
            SetBusy(busy: true);
            worker.RunWorkerAsync();
        }

        private void ConfigureNetworkingCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SetBusy(busy: false);
            // An error in the worker, or a ConfigureNetworkingResult that reports failure, keeps
            // the dialog open. Otherwise, setting DialogResult closes the modal dialog with OK.
            if (e.Error != null)
            {
                SetStatus(AppResource.ConfigureNetworkingDialog_FailedToUpdate, e.Error.GetBaseException().Message);
                return;
            }
            if (e.Result is ConfigureNetworkingResult result && !result.Success)
            {
                SetStatus(AppResource.ConfigureNetworkingDialog_FailedToUpdate, result.Message);
                return;
            }
            DialogResult = DialogResult.OK;
        }

        private IpInfo BuildSettings()
        {
            return new IpInfo
            {
                DhcpEnable = rDhcpOn.Checked,
                IpAddress = ipAddress.IpAddress,
                Netmask = ipSubnet.IpAddress,
                Gateway = ipGateway.IpAddress,
                Dns1 = ipPrimaryDns.IpAddress,
                Dns2 = ipSecondaryDns.IpAddress,
                MacAddress = macAddress.Text.Replace(':', '-'),
                Hostname = tHostname.Text.Trim()
            };
        }

        private void SetBusy(bool busy)
        {
            // Re-enabling grpEthernet restores each child to its own Enabled setting, because the
            // group's flag only masks its children.
            grpEthernet.Enabled = btnSave.Enabled = btnCancel.Enabled = !busy;
            Cursor = busy ? Cursors.WaitCursor : Cursors.Default;
        }

        private void SetStatus(string text, string tooltip)
        {
            lblStatus.Text = text;
            toolTip.SetToolTip(lblStatus, tooltip);
        }
    }
}
