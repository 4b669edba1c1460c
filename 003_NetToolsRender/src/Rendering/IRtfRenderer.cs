/*
 * Renderer contract that returns RTF text for batch reports and recipes instead of writing files.
 */
using Newtonsoft.Json.Linq;

namespace NetTools.Render.Rendering
{
    public interface IRtfRenderer
    {
        void SetUsername(string username);
        string RenderBatchReport(JToken report);
        string RenderRecipe(JToken report);
    }
}
