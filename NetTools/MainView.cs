/*
 * The main window: the pump tree docked at the left of a dock panel whose documents are the views
 * the tree opens, and a Help menu. It makes the model over the real scanner, renderers and pump parts.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DockTheme;
using NetTools.Help;
using NetTools.Model.Configure;
using NetTools.Model.Scanner;
using NetTools.Model.Scanner.Hicp;
using NetTools.Pump;
using NetTools.Render;
using NetTools.Render.Rendering;
using NetTools.Render.Translations;
using WeifenLuo.WinFormsUI.Docking;

namespace NetTools
{
    public class MainView : Form
    {
        public MainView()
        {
            Text = "NetTools";
            ClientSize = new Size(1100, 700);
            StartPosition = FormStartPosition.CenterScreen;

            // The program ships one current translations file, which serves every version.
            var translations = new TranslationsCache(Path.Combine(Globals.AssetPath, Globals.TranslationsRoot), false);
            var pdf = new PdfRenderer(translations);
            var rtf = new RtfRenderer(translations);
            var model = new Model.Model(new Scanner(new Hicp()), new Model.PumpInfo.PumpInfo(), new Model.ReportList.ReportList(),
                new Model.Recipes.Recipes(pdf, rtf), new Model.Report.Report(pdf, rtf), new Model.Audit.Audit(pdf), new WebInterface());

            var dockPanel = new DockPanel { Dock = DockStyle.Fill, Theme = new PlainTheme(), DocumentStyle = DocumentStyle.DockingWindow };
            var menu = new MenuStrip();
            var help = new ToolStripMenuItem("&Help");
            help.DropDownItems.Add("&About", null, (sender, e) =>
            {
                using (var about = new About())
                {
                    about.ShowDialog(this);
                }
            });
            menu.Items.Add(help);
            Controls.Add(dockPanel);
            Controls.Add(menu);
            MainMenuStrip = menu;

            Load += (sender, e) => new PumpView(model, dockPanel).Show(dockPanel, DockState.DockLeft);
        }
    }
}
