/*
 * Builds the JSON data source that the layouts render from. Each Prepare method converts the raw
 * pump data and translates it into the thread's UI language (audits skip translation). It then
 * derives the heading and attaches a Layout object with the title, fixed texts, date, user and
 * font. SetUsername should come first, because the user is read when content is prepared.
 */
using System;
using System.Threading;
using Newtonsoft.Json.Linq;
using NetTools.Render.Data.Audit;
using NetTools.Render.Data.BatchReport;
using NetTools.Render.Data.Recipe;
using NetTools.Render.Resources;
using NetTools.Render.Translations;

namespace NetTools.Render.Rendering
{
    internal class ContentPreparation
    {
        private string _username;

        private readonly bool _forRtf;
        private readonly ITranslationsCache _translationsCache;

        /// <summary>
        /// This is read on every call, so the language follows the calling thread's UI culture at
        /// that moment, e.g. "de" for de-CH.
        /// </summary>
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
            var content = AuditConverter.Convert(audit);
            var contentWrapper = new JObject
            {
                ["Audit"] = content
            };
            // The serial number is placed into the heading as given; a null number is formatted as
            // empty text.
            var heading = string.Format(RenderResource.Layout_PumpSerialNumber__0__, serialNumber);
            return (AddLayoutContent(contentWrapper, RenderResource.Layout_Audit_Title, heading), heading);
        }

        public (JToken content, string heading) PrepareBatchReportContent(JToken report)
        {
            var contentWrapper = new ReportConverter().Convert(report);
            var translated = new ReportTranslator(_translationsCache).Translate(contentWrapper, Locale);
            var batchName = translated.SelectToken("$.BatchReport.Overview.BatchName")?.Value<string>();
            var reportNumber = translated.SelectToken("$.BatchReport.Overview.ReportNumber");
            // Report number 42 with batch name "Lot A" gives "42 (Lot A)". A blank or missing name
            // gives just "42", and a missing number leaves the number part empty.
            var subTitle = string.IsNullOrWhiteSpace(batchName) ? $"{reportNumber}" : $"{reportNumber} ({batchName})";
            var heading = string.Format(RenderResource.Layout_Report_BatchNumber, subTitle);
            return (AddLayoutContent(translated, RenderResource.Layout_Report_Title, heading), heading);
        }


        public (JToken content, string heading) PrepareRecipeContent(JToken recipe)
        {

            var contentWrapper = new RecipeConverter().Convert(recipe);
            var translated = new RecipeTranslator(_translationsCache).Translate(contentWrapper, Locale);
            var recipeName = translated.SelectToken("$.Recipe.Name")?.Value<string>();
            // A missing recipe name leaves the heading with nothing after the label.
            var heading = string.Format(RenderResource.Layout_Recipe_Name__0__, recipeName);
            return (AddLayoutContent(translated, RenderResource.Layout_Recipe_Title, heading), heading);
        }

        private JToken AddLayoutContent(JToken content, string title, string heading)
        {            
            var layout = new {
                Title = title,
                Heading = heading,
                RenderDate = DateTime.Now,
                RenderUser = _username,
                TextPage = RenderResource.Layout_Text_Page,
                TextFileCreated = RenderResource.Layout_Text_TextFileCreated,
                TextByUser = RenderResource.Layout_Text_TextByUser,
                ForRtf = _forRtf,
                Font = !_forRtf && Globals.UnicodeRequired ? Globals.CjkFont : Globals.NormalFont,
            };
            // Working on a deep clone leaves the caller's token unchanged. It also replaces any
            // "Layout" key that the converted content may already carry.
            var cloned = content.DeepClone();
            cloned["Layout"] = JToken.FromObject(layout);
            return cloned;
        }
    }
}
