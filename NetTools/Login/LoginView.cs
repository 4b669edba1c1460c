/*
 * Asks for a user name and password and logs in to one pump through the model. The login runs on a
 * background worker; a failure keeps the window open and says so, a success closes it.
 */
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using NetTools.Model;
using NetTools.Resources;

namespace NetTools.Login
{
    /// <summary>
    /// Modal dialog that logs in to the pump at _ip and stays open until login succeeds or the user
    /// cancels.
    /// </summary>
    public class LoginView : Form
    {
        private readonly IModel _model;
        private readonly IPAddress _ip;
        private readonly TextBox _username = new TextBox { Location = new Point(100, 12), Size = new Size(200, 20) };
        private readonly TextBox _password = new TextBox { Location = new Point(100, 40), Size = new Size(200, 20), UseSystemPasswordChar = true };
        private readonly Label _status = new Label { Location = new Point(12, 70), Size = new Size(288, 20) };
        private readonly Button _ok = new Button { Text = "OK", Location = new Point(144, 96), Size = new Size(75, 26) };
        /// <summary>
        /// Cancel carries DialogResult.Cancel, so it closes the dialog without calling the model.
        /// OK has no DialogResult and only starts LogIn.
        /// </summary>
        private readonly Button _cancel = new Button { Text = "Cancel", Location = new Point(225, 96), Size = new Size(75, 26), DialogResult = DialogResult.Cancel };

        public LoginView(IModel model, IPAddress ip)
        {
            _model = model;
            _ip = ip;
            Text = $"{AppResource.LoginView_EnterUsernameAndPassword} - {ip}";
            ClientSize = new Size(312, 134);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Controls.AddRange(new Control[]
            {
                new Label { Text = "User name", Location = new Point(12, 15), Size = new Size(84, 20) }, _username,
                new Label { Text = "Password", Location = new Point(12, 43), Size = new Size(84, 20) }, _password,
                _status, _ok, _cancel
            });
            _status.Text = AppResource.LoginView_EnterUsernameAndPassword;
            // Enter triggers OK and Escape triggers Cancel.
            AcceptButton = _ok;
            CancelButton = _cancel;
            _ok.Click += (sender, e) => LogIn();
        }

        /// <summary>
        /// Shows the dialog modally and returns when it closes, with DialogResult OK after a
        /// successful login.
        /// </summary>
        public void ShowLogin()
        {
            ShowDialog();
        }

        private void LogIn()
        {
            // Both values are read here on the UI thread because the worker must not touch the
            // text boxes. The user name is trimmed; the password is taken exactly as typed.
            var username = _username.Text.Trim();
            var password = _password.Text;
            var worker = new BackgroundWorker();
            // Login runs off the UI thread, and its bool becomes the worker's Result.
            worker.DoWork += (_, args) => args.Result = _model.Login(_ip, username, password);
            worker.RunWorkerCompleted += (_, args) =>
            {
                SetBusy(false);
                // An exception in Login arrives as args.Error and counts as a failure, like a
                // false result. Result is read only when Error is null, because reading it
                // otherwise rethrows the exception.
                if (args.Error == null && (bool)args.Result)
                {
                    // Setting DialogResult on a modal form closes the form.
                    DialogResult = DialogResult.OK;
                    return;
                }

                _status.Text = AppResource.LoginView_LoginFailed;
            };

            _status.Text = AppResource.LoginView_GettingPumpData;
            // Controls are disabled before the worker starts, so a second click cannot start
            // another login. The completion handler re-enables them first so the user can retry
            // after a failure.
            SetBusy(true);
            worker.RunWorkerAsync();
        }

        private void SetBusy(bool busy)
        {
            // Cancel is disabled as well, so the button cannot close the dialog while a login is
            // running.
            _username.Enabled = _password.Enabled = _ok.Enabled = _cancel.Enabled = !busy;
            UseWaitCursor = busy;
        }
    }
}
