using Newtonsoft.Json.Linq;

namespace NetTools.Render.Rendering
{
    public interface IRtfRenderer
    {
        /// <summary>
        /// Set the user to show in title block
        /// </summary>
        void SetUsername(string username);

        /// <summary>
        /// Create an RTF document for a batch report
        /// </summary>
        /// <param name="report">The batch report JSON</param>
        /// <returns>Batch report as RTF text</returns>
        string RenderBatchReport(JToken report);

        /// <summary>
        /// Create an RTF document for a recipe
        /// </summary>
        /// <param name="report">The recipe JSON</param>
        /// <returns>Recipe as RTF text</returns>
        string RenderRecipe(JToken report);
    }
}
