using NetTools.Render.Translations;
using Newtonsoft.Json.Linq;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Security;
using System;
using System.IO;
using EvalScript.Evaluating;
using MigraDocXML;

namespace NetTools.Render.Rendering;

public class PdfRenderer : IPdfRenderer
{
    private readonly string _assetPath;
    private readonly ContentPreparation _contentPreparation;

    private string _password;
    private string _username;

    static PdfRenderer()
    {
        RegisterFontResolver();
    }

    public PdfRenderer(ITranslationsCache translationsCache)
    {
        _assetPath = new DirectoryInfo(Globals.AssetPath).FullName;
        _contentPreparation = new ContentPreparation(translationsCache, false);
    }

    /// <summary>
    ///     Sets the username to use as the document author.
    /// </summary>
    /// <param name="username">User's username.</param>
    public void SetUsername(string username)
    {
        _username = username;
        _contentPreparation.SetUsername(username);
    }

    /// <summary>
    ///     Password protect any PDF document output from this object.
    /// </summary>
    /// <param name="password">Password to use (for both user and owner passwords).</param>
    public void PasswordProtect(string password)
    {
        if (string.IsNullOrWhiteSpace(password))
        {
            throw new ArgumentNullException(nameof(password));
        }

        _password = password;
    }

    /// <summary>
    ///     Render the given recipe to a PDF file.
    /// </summary>
    /// <param name="recipe">Recipe data.</param>
    /// <param name="outputFilename">Filename to save rendered data to.</param>
    public void RenderRecipe(JToken recipe, string outputFilename)
    {
        ValidateFilename(outputFilename);

        if (recipe == null)
        {
            throw new ArgumentNullException(nameof(recipe));
        }

        (JToken content, string heading) = _contentPreparation.PrepareRecipeContent(recipe);

        CreatePdf(_assetPath + "/recipe.layout.xml", content, heading, outputFilename);
    }

    /// <summary>
    ///     Create a batch report PDF from the given report data.
    /// </summary>
    /// <param name="report">Batch report data.</param>
    /// <param name="outputFilename">Filename to save rendered data to.</param>
    public void RenderBatchReport(JToken report, string outputFilename)
    {
        ValidateFilename(outputFilename);

        if (report == null)
        {
            throw new ArgumentNullException(nameof(report));
        }

        (JToken content, string heading) = _contentPreparation.PrepareBatchReportContent(report);

        CreatePdf(_assetPath + "/batchreport.layout.xml", content, heading, outputFilename);
    }

    /// <summary>
    ///     Create an audit PDF from the given audit records.
    /// </summary>
    /// <param name="audit">Array of audit records</param>
    /// <param name="serialNumber">Pump ID / serial number</param>
    /// <param name="outputFilename">Filename to save PDF to.</param>
    public void RenderAudit(JToken audit, string serialNumber, string outputFilename)
    {
        ValidateFilename(outputFilename);

        if (audit == null)
        {
            throw new ArgumentNullException(nameof(audit));
        }

        (JToken content, string heading) = _contentPreparation.PrepareAuditContent(audit, serialNumber);

        CreatePdf(_assetPath + "/audit.layout.xml", content, heading, outputFilename);
    }

    private static void ValidateFilename(string outputFilename)
    {
        if (string.IsNullOrWhiteSpace(outputFilename))
        {
            throw new ArgumentNullException(nameof(outputFilename));
        }
    }

    private void CreatePdf(string layoutFile, JToken content, string heading, string outputFilename)
    {
        EvalObject model = EvalObject.PopulateFromJson(content.ToString());

        var reader = new PdfXmlReader(layoutFile);
        PdfDocument document = reader.Run(model).AddGraphics(Globals.UnicodeRequired);

        UpdateMetaData(document, heading);

        if (_password != null)
        {
            AddPasswordProtection(document, _password);
        }

        document.Save(outputFilename);
    }

    private void UpdateMetaData(PdfDocument document, string title)
    {
        document.Info.Title = title;
        document.Info.Author = _username;
        document.Info.Creator = "JalraRel NetTools for PF7+";
        document.Info.Elements.SetString("/Location", "local");
        document.Info.Elements.SetString("/Producer", "PDFsharp");
    }

    private void AddPasswordProtection(PdfDocument document, string password)
    {
        PdfSecuritySettings securitySettings = document.SecuritySettings;

        securitySettings.OwnerPassword = password;
        securitySettings.UserPassword = password;

        securitySettings.PermitModifyDocument = false;
        securitySettings.PermitExtractContent = false;
        securitySettings.PermitAccessibilityExtractContent = false;
        securitySettings.PermitAnnotations = false;

        securitySettings.PermitAssembleDocument = false;
        securitySettings.PermitFormsFill = true;
        securitySettings.PermitPrint = true;
        securitySettings.PermitFullQualityPrint = true;
    }

    private static void RegisterFontResolver()
    {
        GlobalFontSettings.FontResolver = CustomFontResolver.Get;
        CustomFontResolver.Get.AddFont(Globals.CjkFont, 0, @"Assets\NotoSansCJKsc-Regular.otf", true, true);
    }
}
