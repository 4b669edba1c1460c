/*
 * Returns a translation function bound to one locale and to the translations file for the data's
 * HMI version. A missing version becomes "CURRENT", which ForVersion cannot parse and so answers
 * with the current file.
 */
using System;
using Newtonsoft.Json.Linq;
using NetTools.Render.Translations;

namespace NetTools.Render.Data
{
    public class DataTranslationsBuilder
    {
        private readonly ITranslationsCache _cache;

        public DataTranslationsBuilder(ITranslationsCache cache)
        {
            _cache = cache;
        }

        public Func<string, string> Build(JToken data, string locale)
        {
            var version = data.SelectToken("Versions.HMI")?.ToString() ?? "CURRENT";
            var translations = _cache.ForVersion(version);
            return entry => translations.Translate(entry, locale);
        }
    }
}
