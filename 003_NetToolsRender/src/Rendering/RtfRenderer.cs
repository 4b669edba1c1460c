/*
 * Renders batch reports and recipes as RTF text. Content is prepared with the RTF flag, so no CJK
 * font is set, and runs through the same layout files as the PDFs. The resulting MigraDoc document
 * model is converted to a string instead of a file.
 */
using System;
using System.IO;
using EvalScript.Evaluating;
using MigraDoc.RtfRendering;
using MigraDocXML;
using Newtonsoft.Json.Linq;
using NetTools.Render.Translations;

namespace NetTools.Render.Rendering
{
    /// <summary>
    /// RtfRenderer uses JSON content and an XML layout to create an RTF document
    /// </summary>
    public class RtfRenderer : IRtfRenderer
    {
        private readonly string _assetPath;
        private readonly ContentPreparation _contentPreparation;

        public RtfRenderer(ITranslationsCache translationsCache)
        {
            _assetPath = new DirectoryInfo(Globals.AssetPath).FullName;
            _contentPreparation = new ContentPreparation(translationsCache, true);
        }

        public void SetUsername(string username)
        {
            // Without this call, RenderUser in the layout data is null.
            _contentPreparation.SetUsername(username);
        }

        public string RenderBatchReport(JToken report)
        {
            if (report == null) throw new ArgumentNullException(nameof(report));
            // The heading is unused here; RTF output gets no metadata.
            var (contentWrapper, _) = _contentPreparation.PrepareBatchReportContent(report);

            return RenderRtf($"{_assetPath}/batchreport.layout.xml", contentWrapper);
        }

        public string RenderRecipe(JToken recipe)
        {
            if (recipe == null) throw new ArgumentNullException(nameof(recipe));
            var (contentWrapper, _) = _contentPreparation.PrepareRecipeContent(recipe);

            return RenderRtf($"{_assetPath}/recipe.layout.xml", contentWrapper);
        }

        private string RenderRtf(string layoutFile, JToken content)
        {
            var dataSource = EvalObject.PopulateFromJson(content.ToString());
            var document = new PdfXmlReader(layoutFile).Run(dataSource);
            var model = document.GetDocumentModel();
            // The second argument is MigraDoc's working directory, so relative paths in the model,
            // such as images, resolve against the process's current directory.
            return new RtfDocumentRenderer().RenderToString(model, ".");
        }
    }
}
