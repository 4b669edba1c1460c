/*
 * Renderer contract that writes recipes, batch reports and audits as PDF files to a given path,
 * with optional password and username settings.
 */
using Newtonsoft.Json.Linq;

namespace NetTools.Render.Rendering
{
    public interface IPdfRenderer
    {
        void PasswordProtect(string password);
        void SetUsername(string username);
        void RenderRecipe(JToken recipe, string outputFilename);
        void RenderBatchReport(JToken report, string outputFilename);
        void RenderAudit(JToken audit, string serialNumber, string outputFilename);
    }
}
