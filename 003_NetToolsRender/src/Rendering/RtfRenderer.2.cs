using System;
using System.IO;
using EvalScript.Evaluating;
using MigraDoc.RtfRendering;
using MigraDocXML;
using NetTools.Render.Translations;
using Newtonsoft.Json.Linq;

namespace NetTools.Render.Rendering;

public class RtfRenderer : IRtfRenderer
{
    private readonly string _assetPath;
    private readonly ContentPreparation _contentPreparation;

    public RtfRenderer(ITranslationsCache translationsCache)
    {
        _assetPath = new DirectoryInfo(Globals.AssetPath).FullName;
        _contentPreparation = new ContentPreparation(translationsCache, true);
    }

    /// <summary>
    ///     Sets the username to use as the document author.
    /// </summary>
    /// <param name="username">User's username.</param>
    public void SetUsername(string username)
    {
        _contentPreparation.SetUsername(username);
    }

    /// <summary>
    ///     Render RTF of the batch report.
    /// </summary>
    /// <param name="report">Batch report data.</param>
    /// <returns>A string containing the RTF version of the report.</returns>
    public string RenderBatchReport(JToken report)
    {
        if (report == null)
        {
            throw new ArgumentNullException(nameof(report));
        }

        (JToken content, string _) = _contentPreparation.PrepareBatchReportContent(report);

        return RenderRtf(_assetPath + "/batchreport.layout.xml", content);
    }

    /// <summary>
    ///     Render RTF of the recipe.
    /// </summary>
    /// <param name="recipe">Recipe store data.</param>
    /// <returns>A string containing the RTF version of the recipe.</returns>
    public string RenderRecipe(JToken recipe)
    {
        if (recipe == null)
        {
            throw new ArgumentNullException(nameof(recipe));
        }

        (JToken content, string _) = _contentPreparation.PrepareRecipeContent(recipe);

        return RenderRtf(_assetPath + "/recipe.layout.xml", content);
    }

    private string RenderRtf(string layoutFile, JToken content)
    {
        EvalObject model = EvalObject.PopulateFromJson(content.ToString());

        var reader = new PdfXmlReader(layoutFile);
        Document document = reader.Run(model);

        var rtf = new RtfDocumentRenderer();

        return rtf.RenderToString(document.GetDocumentModel(), ".");
    }
}
