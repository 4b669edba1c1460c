using System;

namespace NetTools.Render.Translations
{
    public interface ITranslationsCache
    {
        /// <summary>
        /// Get an object which can return the version of the XML file used and provide specific translations
        /// </summary>
        /// <param name="version">x.y.z version</param>
        ITranslationsXml ForVersion(string version);
    }

    public interface ITranslationsXml
    {
        Version Version { get; }

        /// <summary>
        /// Get a translation for a string id
        /// </summary>
        /// <param name="id">The string id from the portable data file</param>
        /// <param name="language">The language to use</param>
        /// <returns>The translated string</returns>
        string Translate(string id, string language); 
    }
}
