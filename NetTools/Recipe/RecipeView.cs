/*
 * Document window that fetches one recipe's JSON from the model, renders it to RTF for the pump's
 * session user, and shows it read-only. The same JSON is kept for PDF export. Start must be called
 * after construction, and the window closes instead of docking when rendering yields nothing.
 */
using System;
using System.Windows.Forms;
using NLog;
using NetTools.Audit;
using NetTools.Model;
using NetTools.Pump;
using NetTools.Utility;
using WeifenLuo.WinFormsUI.Docking;
using Newtonsoft.Json.Linq;

namespace NetTools.Recipe {
  public partial class RecipeView : DockContent, ISaveAsPdf {
    private static readonly Logger Log = LogManager.GetCurrentClassLogger();
    private readonly IModel _model;
    private readonly DockPanel _dockpanel;
    private readonly PumpNode _pump;
    private readonly string _title;
    private readonly int _index;
    private JToken _jsonContent;
    private string _name;

    public RecipeView(IModel model, DockPanel dockPanel, PumpNode pump, string title, int index) {
      InitializeComponent();
      _model = model;
      _dockpanel = dockPanel;
      _pump = pump;
      _title = title;
      _index = index;
    }

    public void Start() {
      // Text still holds the designer caption here; it is kept and passed as the name for the PDF
      // save step.
      _name = Text; // save original name
      Text = Format.TitleWithPumpName(_title, _pump);

      _jsonContent = _model.GetRecipeJson(_pump.Ip, _index);
      var rtf = RenderRecipe();
      // A render exception returns null after its message box, and blank output is treated the
      // same way.
      if (string.IsNullOrWhiteSpace(rtf)) {
        Close();
        return;
      }

      rtfTextBox.Rtf = rtf;
      Show(_dockpanel, DockState.Document);
    }

    private string RenderRecipe() {
      try {
        var username = _pump?.Username ?? "";
        return _model.RenderRecipeAsRtf(_jsonContent, username);
      } catch (Exception ex) {
        Log.Error(ex, "RenderRecipe");
        MessageBox.Show(string.Format(Resources.AppResource.RecipeView_FailedToRender, ex.Message),
          Resources.AppResource.RecipeView_RenderFailure, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return null;
      }
    }

    private void saveAsPDFToolStripMenuItem_Click(object sender, EventArgs e) {
      SaveAsPdf();
    }

    public void SaveAsPdf() {
      UserInteraction.SaveAsPdf(Resources.AppResource.RecipeView_SaveRecipeAsPdf, _name, _title, true, filename => {
        // The PDF uses the model's login username, not the pump session username used for the
        // on-screen render.
        _model.SaveRecipeAsPdf(_jsonContent, filename, _model.GetLoginUsername());
      });
    }
  }
}
