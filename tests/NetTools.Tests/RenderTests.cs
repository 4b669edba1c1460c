/*
 * Renders shared JSON samples through the real PDF and RTF renderers, using translations from the
 * asset folder. The tests check the RTF text and the PDF title, author, page count and password
 * behaviour. The samples are internal so PumpFixture can write the same batch report and audit
 * data to the pump.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using NetTools.Render;
using NetTools.Render.Rendering;
using NetTools.Render.Translations;
using Newtonsoft.Json.Linq;
using PdfSharp.Pdf.IO;
using Xunit;

namespace NetTools.Tests
{
    public class RenderTests
    {
        /// <summary>
        /// The volume of 2500 is expected as 2.5000 mL in the rendered output, following the
        /// translator's volume rule.
        /// </summary>
        internal const string Recipe = @"{""Versions"":{""HMI"":""1.2.3""},""Recipe"":{""Index"":1,""Valid"":true,""Name"":""Saline"",""Volume"":2500,""Density"":1.0,
            ""TubeSize"":""3.2 mm"",""Velocity"":300,""Acceleration"":150,""Deceleration"":120,""AntiDrip"":5,""StartDelay"":1500,""EndDelay"":500,
            ""MultiFillType"":""None"",""FillLimitsIndicatorUpperLimitType"":""Percent"",""FillLimitsIndicatorUpperLimit"":2.5,""RecalibrationReminder"":30,""RecalibrationReminderUnits"":""Time""}}";

        /// <summary>
        /// ReportNumber and BatchName together form the title "Batch Number: 42 (Lot A)", and
        /// FillCount 10 over BatchSize 100 gives "10 / 100".
        /// </summary>
        internal const string BatchReport = @"{""BatchReport"":[{""ActiveUser"":{""UserName"":""operator""}},
            {""DispenseSettings"":{""BatchName"":""Lot A"",""BatchSize"":100}},
            {""Recipe"":{""Name"":""Saline"",""Volume"":1000,""Velocity"":250}},
            {""DispenseStart"":{""Timestamp"":""2024-03-01T10:00:00"",""ReportNumber"":42,""MainApplVersion"":""3.1.0"",""Autofill"":""False""}},
            {""DispenseEnd"":{""Timestamp"":""2024-03-01T10:30:00"",""FillCount"":10}}]}";

        internal const string Audit = @"{""Events"":[{""UserLogin"":{""Time"":""2024-03-01T09:00:00"",""User"":""admin""}},{""RecipeExport"":{""Time"":""2024-03-01T09:05:00"",""Recipe"":""Saline""}}]}";

        private readonly ITranslationsCache _translations = new TranslationsCache(Path.Combine(Globals.AssetPath, Globals.TranslationsRoot), false);

        public RenderTests()
        {
            // xUnit builds a new instance for each test, so the culture is set before every test.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-GB");
        }

        [Fact]
        public void RecipeRendersAsRtfAndPdf()
        {
            var rtf = new RtfRenderer(_translations);
            rtf.SetUsername("alice");
            var text = rtf.RenderRecipe(JToken.Parse(Recipe));
            Assert.StartsWith("{\\rtf", text);
            Assert.Contains("Recipe Name: Saline", text);
            Assert.Contains("2.5000 mL", text);
            Assert.Contains("Acceleration", text);
            Assert.Contains("150 / 200", text);
            Assert.Contains("alice", text);

            // The PDF title is taken from the recipe name and the author from the name set on the
            // renderer.
            var file = RenderPdf((pdf, path) => pdf.RenderRecipe(JToken.Parse(Recipe), path));
            Assert.Equal("Recipe Name: Saline", file.Info.Title);
            Assert.Equal("alice", file.Info.Author);
        }

        [Fact]
        public void BatchReportRendersAsRtfAndPdf()
        {
            var rtf = new RtfRenderer(_translations);
            var text = rtf.RenderBatchReport(JToken.Parse(BatchReport));
            Assert.Contains("Batch Number: 42 (Lot A)", text);
            Assert.Contains("Batch started", text);
            Assert.Contains("10 / 100", text);
            Assert.Contains("operator", text);
            Assert.Contains("250 rpm", text);

            var file = RenderPdf((pdf, path) => pdf.RenderBatchReport(JToken.Parse(BatchReport), path));
            Assert.Equal("Batch Number: 42 (Lot A)", file.Info.Title);
            Assert.True(file.PageCount >= 1);
        }

        [Fact]
        public void AuditRendersAsPdf()
        {
            // The audit PDF's title is built from the serial number passed in, not from the audit
            // data.
            var file = RenderPdf((pdf, path) => pdf.RenderAudit(JToken.Parse(Audit), "SN-1001", path));
            Assert.Equal("Pump Serial Number: SN-1001", file.Info.Title);
            Assert.True(file.PageCount >= 1);
        }

        [Fact]
        public void PasswordProtectedPdfOpensWithThePasswordButWithoutOwnerRights()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");
            var pdf = new PdfRenderer(_translations);
            // Applies to the next render, so the file written below needs the password to open.
            pdf.PasswordProtect("secret");
            pdf.RenderRecipe(JToken.Parse(Recipe), path);
            Assert.Equal("Recipe Name: Saline", PdfReader.Open(path, "secret", PdfDocumentOpenMode.Import).Info.Title);
            // Changing the document needs the owner password.
            Assert.Throws<PdfReaderException>(() => PdfReader.Open(path, "secret", PdfDocumentOpenMode.Modify));
            File.Delete(path);
        }

        /// <summary>
        /// Renders to a fresh temp file, checks it is not empty and reads it back in Import mode
        /// before deleting it; callers inspect only the returned Info and page count.
        /// </summary>
        private PdfSharp.Pdf.PdfDocument RenderPdf(Action<PdfRenderer, string> render)
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");
            var pdf = new PdfRenderer(_translations);
            pdf.SetUsername("alice");
            render(pdf, path);
            Assert.True(new FileInfo(path).Length > 0);
            var document = PdfReader.Open(path, PdfDocumentOpenMode.Import);
            File.Delete(path);
            return document;
        }
    }
}
