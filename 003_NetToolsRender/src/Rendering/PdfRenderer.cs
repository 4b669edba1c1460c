/*
 * Renders prepared report, recipe and audit content to PDF files. Each public render method checks
 * its arguments, has ContentPreparation build the data source, and runs the matching layout from
 * the asset directory over it. It then sets the document metadata, optionally encrypts the
 * document and saves it. Username and password are instance state, so SetUsername and
 * PasswordProtect must be called before the renders they should affect.
 */
using System;
using System.IO;
using EvalScript.Evaluating;
using MigraDocXML;
using Newtonsoft.Json.Linq;
using NetTools.Render.Translations;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Security;
using XFontStyle = PdfSharp.Drawing.XFontStyleEx;

namespace NetTools.Render.Rendering
{
    /// <summary>
    /// PdfRenderer uses JSON content and an XML layout to create a PDF document
    /// </summary>
    public class PdfRenderer : IPdfRenderer
    {
        private readonly string _assetPath;
        private readonly ContentPreparation _contentPreparation;

        private string _password;
        private string _username;
        
        // Statically register the CJK font resolver
        static PdfRenderer()
        {
            // Runs once per AppDomain before the first use of PdfRenderer, so the resolver and the
            // CJK font are in place for every document. If the font file cannot be read, the
            // resulting TypeInitializationException leaves the type unusable.
            RegisterFontResolver();
        }

        public PdfRenderer(ITranslationsCache translationsCache)
        {
            _assetPath = new DirectoryInfo(Globals.AssetPath).FullName;
            _contentPreparation = new ContentPreparation(translationsCache, false);
        }

        public void SetUsername(string username)
        {
            _username = username;
            _contentPreparation.SetUsername(username);
        }

        public void PasswordProtect(string password)
        {
            // Once set, the password cannot be cleared, so every later PDF from this instance is
            // encrypted with it.
            if (string.IsNullOrWhiteSpace(password)) throw new ArgumentNullException(nameof(password));
            _password = password;
        }

        public void RenderRecipe(JToken recipe, string outputFilename)
        {
            // The filename is checked before the content, so when both are missing the exception
            // names outputFilename.
            ValidateFilename(outputFilename);
            if (recipe == null) throw new ArgumentNullException(nameof(recipe));
            var (contentWrapper, heading) = _contentPreparation.PrepareRecipeContent(recipe);

            CreatePdf($"{_assetPath}/recipe.layout.xml", contentWrapper, heading, outputFilename);
        }

        public void RenderBatchReport(JToken report, string outputFilename)
        {
            ValidateFilename(outputFilename);
            if (report == null) throw new ArgumentNullException(nameof(report));
            var (contentWrapper, heading) = _contentPreparation.PrepareBatchReportContent(report);

            CreatePdf($"{_assetPath}/batchreport.layout.xml", contentWrapper, heading, outputFilename);
        }

        public void RenderAudit(JToken audit, string serialNumber, string outputFilename)
        {
            ValidateFilename(outputFilename);
            if (audit == null) throw new ArgumentNullException(nameof(audit));

            var (contentWrapper, heading) = _contentPreparation.PrepareAuditContent(audit, serialNumber);

            CreatePdf($"{_assetPath}/audit.layout.xml", contentWrapper, heading, outputFilename);
        }

        private static void ValidateFilename(string outputFilename)
        {
            if (string.IsNullOrWhiteSpace(outputFilename)) throw new ArgumentNullException(nameof(outputFilename));
        }

        private void CreatePdf(string layoutFile, JToken content, string heading, string outputFilename)
        {
            // The content is serialized to JSON text and read back as an EvalObject data source
            // for the layout run.
            var dataSource = EvalObject.PopulateFromJson(content.ToString());
            var document = new PdfXmlReader(layoutFile).Run(dataSource).AddGraphics(Globals.UnicodeRequired);

            UpdateMetaData(document, heading);

            if (_password != null)
            {
                AddPasswordProtection(document, _password);
            }

            // Writes the file at outputFilename, replacing any existing file.
            document.Save(outputFilename);
        }

        private void UpdateMetaData(PdfDocument document, string title)
        {
            document.Info.Title = title;
            // Author is null when SetUsername was never called.
            document.Info.Author = _username;
            document.Info.Creator = "JalraRel NetTools for PF7+";

            document.Info.Elements.SetString("/Location", "local");
            document.Info.Elements.SetString($"/{nameof(document.Info.Producer)}", "PDFsharp");
        }

        private void AddPasswordProtection(PdfDocument document, string password)
        {
            var security = document.SecuritySettings;

            // Opening the file requires the password. Readers may print and fill forms, but may
            // not modify, extract, annotate or assemble pages. The owner password is random and
            // never shown, so no reader gets owner rights.
            security.OwnerPassword = Guid.NewGuid().ToString("N");
            security.UserPassword = password;

            security.PermitModifyDocument = false;
            security.PermitExtractContent = false;
            security.PermitAnnotations = false;
            security.PermitAssembleDocument = false;

            security.PermitFormsFill = true;
            security.PermitPrint = true;
            security.PermitFullQualityPrint = true;
        }

        private static void RegisterFontResolver()
        {
            // First set the Custom font resolver (which is immediatelly active)
            GlobalFontSettings.FontResolver = CustomFontResolver.Get;

            // Add the CJK font from the assets directory
            CustomFontResolver.Get.AddFont(Globals.CjkFont, XFontStyle.Regular, Path.Combine(Globals.AssetPath, Globals.CjkFont), true, true);
        }
    }
}
