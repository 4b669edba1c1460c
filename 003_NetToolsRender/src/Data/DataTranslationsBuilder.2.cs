using System;
using NetTools.Render.Translations;
using Newtonsoft.Json.Linq;

namespace NetTools.Render.Data;

public class DataTranslationsBuilder
{
    private readonly ITranslationsCache _cache;

    public DataTranslationsBuilder(ITranslationsCache cache)
    {
        _cache = cache;
    }

    public Func<string, string> Build(JToken data, string locale)
    {
        string hmiVersion = data.SelectToken("Versions.HMI")?.ToString() ?? "CURRENT";
        ITranslationsXml translations = _cache.ForVersion(hmiVersion);

        string TranslateEntry(string entry)
        {
            return translations.Translate(entry, locale);
        }

        return TranslateEntry;
    }
}
