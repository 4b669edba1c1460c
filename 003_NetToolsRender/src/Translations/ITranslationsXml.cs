/*
 * A versioned translation set that looks up text by id and language.
 */
using System;

namespace NetTools.Render.Translations
{
    public interface ITranslationsXml
    {
        Version Version { get; }

        string Translate(string id, string language);
    }
}
