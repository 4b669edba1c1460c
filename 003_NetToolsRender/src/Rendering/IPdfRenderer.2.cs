using Newtonsoft.Json.Linq;

namespace NetTools.Render.Rendering
{
    public interface IPdfRenderer
    {
        void PasswordProtect(string password);

        /// <summary>
        /// Set the user to show in title block
        /// </summary>
        void SetUsername(string username);

        /// <summary>
        /// Create a PDF file of the recipe
        /// </summary>
        /// <param name="recipe">The recipe JSON</param>
        /// <param name="outputFilename">Name of the PDF file</param>
        void RenderRecipe(JToken recipe, string outputFilename);

        /// <summary>
        /// Create a PDF file of the batch report
        /// </summary>
        /// <param name="report">The batch report JSON</param>
        /// <param name="outputFilename">Name of the PDF file</param>
        void RenderBatchReport(JToken report, string outputFilename);

        /// <summary>
        /// Create a PDF file of the audit trail
        /// </summary>
        /// <param name="audit">The audit JSON</param>
        /// <param name="serialNumber">Serial number of the pump</param>
        /// <param name="outputFilename">Name of the PDF file</param>
        void RenderAudit(JToken audit, string serialNumber, string outputFilename);
    }
}
