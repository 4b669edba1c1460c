using System;
using System.Threading;
using NetTools.Render.Data.Audit;
using NetTools.Render.Data.BatchReport;
using NetTools.Render.Data.Recipe;
using NetTools.Render.Resources;
using NetTools.Render.Translations;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace NetTools.Render.Rendering;

internal class ContentPreparation
{
    private string _username;
    private readonly bool _forRtf;
    private readonly ITranslationsCache _translationsCache;

    private static string Locale => Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;

    public ContentPreparation(ITranslationsCache translationsCache, bool forRtf)
    {
        _forRtf = forRtf;
        _translationsCache = translationsCache;
    }

    public void SetUsername(string username)
    {
        _username = username;
    }

    public (JToken content, string heading) PrepareAuditContent(JToken audit, string serialNumber)
    {
        JToken auditData = AuditConverter.Convert(audit);

        JToken content = new JObject
        {
            ["Audit"] = auditData
        };

        string heading = string.Format(RenderResource.Layout_PumpSerialNumber__0__, serialNumber);

        return (AddLayoutContent(content, RenderResource.Layout_Audit_Title, heading), heading);
    }

    public (JToken content, string heading) PrepareBatchReportContent(JToken report)
    {
        JToken batchReport = new ReportConverter().Convert(report);

        JToken translatedBatchReport = new ReportTranslator(_translationsCache).Translate(batchReport, Locale);

        JToken batchName = translatedBatchReport.SelectToken("$.BatchReport.Overview.BatchName");
        string name = batchName?.Value<string>();

        JToken reportNumber = translatedBatchReport.SelectToken("$.BatchReport.Overview.ReportNumber");
        string revisedNumber = string.IsNullOrWhiteSpace(name) ? $"{reportNumber}" : $"{reportNumber} ({name})";

        string heading = string.Format(RenderResource.Layout_Report_BatchNumber, revisedNumber);

        return (AddLayoutContent(translatedBatchReport, RenderResource.Layout_Report_Title, heading), heading);
    }

    public (JToken content, string heading) PrepareRecipeContent(JToken recipe)
    {
        JToken recipeData = new RecipeConverter().Convert(recipe);

        JToken translatedRecipe = new RecipeTranslator(_translationsCache).Translate(recipeData, Locale);

        JToken name = translatedRecipe.SelectToken("$.Recipe.Name");
        string recipeName = name?.Value<string>();

        string heading = string.Format(RenderResource.Layout_Recipe_Name__0__, recipeName);

        return (AddLayoutContent(translatedRecipe, RenderResource.Layout_Recipe_Title, heading), heading);
    }

    private JToken AddLayoutContent(JToken content, string title, string heading)
    {
        bool useUnicode = !_forRtf && Globals.UnicodeRequired;

        var layout = new
        {
            Title = title,
            Heading = heading,
            Date = DateTime.Now,
            By = _username,
            PageText = RenderResource.Layout_Text_Page,
            TextFileCreatedBy = RenderResource.Layout_Text_TextFileCreated,
            TextByUser = RenderResource.Layout_Text_TextByUser,
            NoImages = _forRtf,
            NormalFont = useUnicode ? Globals.CjkFont : Globals.NormalFont
        };

        JToken newContent = content.DeepClone();
        newContent["Layout"] = JToken.FromObject(layout);

        return newContent;
    }
}
