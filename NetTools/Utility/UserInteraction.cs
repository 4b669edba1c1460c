/*
 * Builds a suggested file name from the document's name and title, lets the user choose the target
 * path in a save dialog, and hands that path to the caller's save action. Cancelling the dialog
 * skips the save, and an exception thrown by the save action is logged and shown as a warning
 * instead of reaching the caller.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NetTools.Resources;
using NLog;

namespace NetTools.Utility
{
    public static class UserInteraction
    {
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Asks where to save a PDF, offering the document's name and title as the file name, and
        /// hands the chosen file to the save action.
        /// </summary>
        public static void SaveAsPdf(string dialogTitle, string name, string title, bool overwritePrompt, Action<string> save)
        {
            // Blank parts are dropped before joining, so name "Report" with an empty title gives
            // "Report" with no trailing " - ". When both are blank the result is "", which falls
            // back to the resource's default document name below.
            var fileName = string.Join(" - ", new[] { name, title }.Where(part => !string.IsNullOrWhiteSpace(part)));
            // Every character the platform forbids in a file name becomes '_', so a title such as
            // "A/B" is offered as "A_B".
            fileName = Path.GetInvalidFileNameChars().Aggregate(fileName, (text, c) => text.Replace(c, '_'));
            using (var dialog = new SaveFileDialog
            {
                Title = dialogTitle,
                Filter = AppResource.UserInteraction_SaveAsPdf_FileFilter,
                DefaultExt = "pdf",
                AddExtension = true,
                OverwritePrompt = overwritePrompt,
                FileName = fileName == "" ? AppResource.UserInteraction_SaveAsPdf_Document : fileName
            })
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                try
                {
                    save(dialog.FileName);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, nameof(SaveAsPdf));
                    MessageBox.Show($"{string.Format(AppResource.UserInteraction_SaveAsPdf_FailedToSave__0__, dialog.FileName)}{Environment.NewLine}{ex.Message}",
                        dialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }
    }
}
