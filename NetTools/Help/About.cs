/*
 * Shows build details as name/value rows, with a button that swaps the list for licence text read
 * from an RTF file and back again. BuildInformation feeds both the list filled on load and the
 * text copied to the clipboard, so the two always match. _showingLicences holds which view is up.
 * Each toggle flips it, and DisplayChosenContent then sets what is visible and the button caption,
 * and reloads the licence file when that view is shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NetTools.Properties;
using NetTools.Resources;
using NLog;

namespace NetTools.Help
{
    public partial class About : Form
    {
        /// <summary>
        /// The path is relative to the program's folder.
        /// </summary>
        private const string LicencesFile = @"Assets\Licences.rtf";
        private bool _showingLicences;

        /// <summary>
        /// Holds the designer-set resources, such as the original caption of btnLicences, which is
        /// restored when leaving the licence view.
        /// </summary>
        private readonly ComponentResourceManager _resources = new ComponentResourceManager(typeof(About));

        private static readonly Logger Log = LogManager.GetCurrentClassLogger();

        public About()
        {
            InitializeComponent();
        }

        private void About_Load(object sender, EventArgs e)
        {
            PopulateControls();
            _showingLicences = false;
        }

        private void btnCopy_Click(object sender, EventArgs e)
        {
            var systemInfo = BuildInformation();
            // Each entry becomes one "Key: Value" line, and the lines are joined with newlines.
            Clipboard.SetText(string.Join(Environment.NewLine, systemInfo.Select(entry => entry.Key + ": " + entry.Value)));
        }

        private void lnkRalberenRaldatro_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start(lnkRalberenRaldatro.Text);
        }

        private void btnLicences_Click(object sender, EventArgs e)
        {
            _showingLicences = !_showingLicences;
            DisplayChosenContent();
        }

        private void About_KeyUp(object sender, KeyEventArgs e)
        {
            // KeyPreview is set on the form, so Escape reaches this handler even when a child
            // control has focus.
            if (e.KeyCode == Keys.Escape)
            {
                Close();
            }
        }

        private void lstAbout_Resize(object sender, EventArgs e)
        {
            // Splits the width evenly between the two columns minus 2. For example, a width of 400
            // gives 198 for each column.
            var columnWidth = lstAbout.Width / 2 - 2;
            lstAbout.Columns[0].Width = columnWidth;
            lstAbout.Columns[1].Width = columnWidth;
        }

        private void PopulateControls()
        {
            // Uses the same rule as lstAbout_Resize so the columns are already sized when the rows
            // are added.
            lstAbout.Columns[0].Width = lstAbout.Columns[1].Width = lstAbout.Width / 2 - 2;
            var buildInformation = BuildInformation();
            foreach (var info in buildInformation)
            {
                lstAbout.Items.Add(new ListViewItem(new[] {info.Key, info.Value}));
            }
        }

        private Dictionary<string, string> BuildInformation()
        {
            var compatibleFirmware = FormatVersion(BuildInfo.Firmware);
            var applicationVersion = FormatVersion(Application.ProductVersion);
            return new Dictionary<string, string>
            {
                {AppResource.BuildInformation_Version, applicationVersion},
                {AppResource.BuildInformation_Commit, "407cca2cf"},
                {AppResource.BuildInformation_DateTime, BuildInfo.BuildTime.ToString("g")},
                {AppResource.BuildInformation_CompatibleFirmware, compatibleFirmware}
            };
        }

        private static string FormatVersion(string versionString)
        {
            Version.TryParse(versionString, out var version);
            return $"{version?.Major ?? 0}.{version?.Minor ?? 0}.{version?.Build ?? 0}";
        }

        private void DisplayChosenContent()
        {
            try
            {
                // Layout is suspended while several controls change. The finally resumes it even
                // after the early return below.
                SuspendLayout();

                btnCopy.Visible = !_showingLicences;
                lstAbout.Visible = !_showingLicences;
                rtfTextBox.Visible = _showingLicences;
                // The "&" makes the caption's first letter the button's Alt shortcut.
                btnLicences.Text = _showingLicences ? @"&" + AppResource.BuildInformation_Version : _resources.GetString(@"btnLicences.Text");

                if (!_showingLicences)
                    return;

                try
                {
                    // The file is read on every switch to the licence view, so the text always
                    // reflects the file's current content.
                    var licencesText = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, LicencesFile));
                    rtfTextBox.Rtf = licencesText;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, nameof(DisplayChosenContent));
                    rtfTextBox.Text = AppResource.AboutErrorFailedToReadLicencesFile;
                }
            }
            finally
            {
                ResumeLayout();
            }
        }
    }
}
