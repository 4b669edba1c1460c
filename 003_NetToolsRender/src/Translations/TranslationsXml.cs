/*
 * Looks up translated strings in one XML translations file. The file is loaded on the first lookup
 * and kept. Entries are matched by exact language tag first, then by two-letter language code.
 */
using System;
using System.Linq;
using System.Xml;

namespace NetTools.Render.Translations
{
    public class TranslationsXml : ITranslationsXml
    {
        private readonly string _filePath;
        private XmlDocument _document;
        public Version Version { get; }

        public TranslationsXml(Version version, string filePath)
        {
            Version = version;
            _filePath = filePath;
        }

        public string Translate(string id, string language)
        {
            EnsureFileLoaded();

            return GetTranslationsXmlEntry(id, language);
        }

        private void EnsureFileLoaded()
        {
            if (_document != null)
            {
                return;
            }
            // With XmlResolver set to null, Load does not fetch external DTDs or entities that the
            // file references.
            _document = new XmlDocument { XmlResolver = null };
            _document.Load(_filePath);
        }

        private string GetTranslationsXmlEntry(string id, string language)
        {
            var entries = _document.SelectNodes($"//trans-unit[@name='{id}']/*");
            if (entries == null || entries.Count == 0)
            {
                return $"[{id}:{language}]";
            }
            var options = entries.OfType<XmlNode>().Where(l => l.Attributes != null && l.Attributes.Count > 0).ToList();
            // Only each entry's first attribute is compared. For example, language "de-CH" finds
            // no exact tag but matches an entry tagged "de-DE" through "de". With neither match,
            // the "[id:language]" placeholder appears in the document.
            return options.FirstOrDefault(l => l.Attributes?[0].Value == language)?.InnerText
                ?? options.FirstOrDefault(l => TwoLetterCode(l.Attributes?[0].Value) == TwoLetterCode(language))?.InnerText
                ?? $"[{id}:{language}]";
        }

        private static string TwoLetterCode(string language)
        {
            return language?.Split('-')[0].ToLower();
        }
    }
}
