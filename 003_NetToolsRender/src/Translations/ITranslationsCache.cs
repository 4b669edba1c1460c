/*
 * Hands out the translation set that matches a given version string.
 */
namespace NetTools.Render.Translations
{
    public interface ITranslationsCache
    {
        ITranslationsXml ForVersion(string version);
    }
}
