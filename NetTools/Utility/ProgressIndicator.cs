/*
 * Shows that a pump request is under way: a busy cursor, and a small window with a message that can
 * be shown and hidden from any thread.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace NetTools.Utility
{
    /// <summary>
    /// Progress display tied to an owner control; every UI change goes through Run, which moves the
    /// change to the owner's thread.
    /// </summary>
    public class ProgressIndicator
    {
        private readonly Control _owner;
        /// <summary>
        /// At most one progress window exists at a time; showing a new one closes the previous one.
        /// </summary>
        private Form _dialog;

        public ProgressIndicator(Control owner)
        {
            _owner = owner;
        }

        public void SetBusyCursor()
        {
            // The owner's wait cursor is set on the owner's thread, while Cursor.Current changes
            // the cursor at once on the calling thread.
            Run(() => _owner.UseWaitCursor = true);
            Cursor.Current = Cursors.WaitCursor;
        }

        public void SetNormalCursor()
        {
            Run(() => _owner.UseWaitCursor = false);
            Cursor.Current = Cursors.Default;
        }

        public void ShowProgressDialog(string message)
        {
            Run(() =>
            {
                // Closing first, inside the same marshalled action, means repeated shows replace
                // the window rather than stack windows.
                Close();
                _dialog = new Form
                {
                    FormBorderStyle = FormBorderStyle.FixedToolWindow,
                    ControlBox = false,
                    ShowInTaskbar = false,
                    StartPosition = FormStartPosition.CenterScreen,
                    ClientSize = new Size(300, 70),
                    Text = Application.ProductName,
                    UseWaitCursor = true
                };
                _dialog.Controls.Add(new Label { Text = message, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
                // Shown modelessly and owned by the owner control's form, so the caller keeps
                // running.
                _dialog.Show(_owner.FindForm());
            });
        }

        public void HideProgressDialog()
        {
            Run(Close);
        }

        private void Close()
        {
            _dialog?.Close();
            _dialog = null;
        }

        private void Run(Action action)
        {
            // Calls made after the owner is null or disposed are dropped.
            if (_owner == null || _owner.IsDisposed)
            {
                return;
            }

            // From another thread, the action is queued with BeginInvoke, and this method returns
            // before the action runs.
            if (_owner.InvokeRequired)
            {
                _owner.BeginInvoke(action);
                return;
            }

            action();
        }
    }
}
