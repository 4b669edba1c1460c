/*
 * Lists a pump's device information from the model as name and value rows in a document view.
 */
using System.Windows.Forms;
using NetTools.Model;
using NetTools.Pump;
using NetTools.Resources;
using NetTools.Utility;
using WeifenLuo.WinFormsUI.Docking;

namespace NetTools.Info
{
    /// <summary>
    /// Document window listing a pump's device info in two columns.
    /// </summary>
    public class InfoView : DockContent
    {
        private readonly IModel _model;
        private readonly DockPanel _dockPanel;
        private readonly PumpNode _pump;
        private readonly ListView _list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };

        public InfoView(IModel model, DockPanel dockPanel, PumpNode pump)
        {
            _model = model;
            _dockPanel = dockPanel;
            _pump = pump;
            // The column headers are blank and hidden; names go in the 200-pixel column and values
            // in the 300-pixel column.
            _list.Columns.Add("", 200);
            _list.Columns.Add("", 300);
            _list.HeaderStyle = ColumnHeaderStyle.None;
            Controls.Add(_list);
        }

        /// <summary>
        /// Must be called after construction: it sets the title, fills the rows, then docks the
        /// window as a document.
        /// </summary>
        public void Start()
        {
            Text = Format.TitleWithPumpName(AppResource.InfoView_Title, _pump);
            // The model is queried synchronously on the calling thread, so the UI waits for the
            // result.
            foreach (var entry in _model.GetDeviceInfo(_pump.Ip))
            {
                _list.Items.Add(new ListViewItem(new[] { entry.Key, entry.Value }));
            }

            Show(_dockPanel, DockState.Document);
        }
    }
}
