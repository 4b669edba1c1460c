/*
 * Indexes the translation files in one directory by the version in their names and returns the
 * file that fits a requested version. In non-release mode every request gets the current file.
 * Versioned files are read once at construction, and each file loads its XML on first use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace NetTools.Render.Translations
{
    public class TranslationsCache : ITranslationsCache
    {
        private readonly List<TranslationsXml> _translations;
        private readonly TranslationsXml _currentVersion;
        private readonly bool _isRelease;
        /// <summary>
        /// Only names such as "Translations.2.1.0.xml" qualify. The file glob below is wider, and
        /// this pattern filters out the rest.
        /// </summary>
        private static readonly Regex VersionPattern = new Regex(@"^Translations\.(?<version>\d+\.\d+\.\d+)\.xml$");

        public TranslationsCache(string translationsPath, bool isRelease)
        {
            _isRelease = isRelease;
            _translations = BuildVersionedTranslations(translationsPath);
            _currentVersion = BuildCurrentTranslations(translationsPath, _translations);
        }

        public ITranslationsXml ForVersion(string version)
        {
            // In non-release mode, and for any version that Version.TryParse rejects (such as
            // "CURRENT"), the current file is returned.
            if (!_isRelease || !Version.TryParse(version, out var parsedVersion))
            {
                return _currentVersion;
            }
            // The list is sorted newest first, so this picks the newest file that is not newer
            // than the request. With files 2.1.0, 2.0.0 and 1.5.0, "2.0.3" gets 2.0.0, while
            // "1.0.0", older than all, falls back to 1.5.0.
            return _translations.FirstOrDefault(t => t.Version <= parsedVersion) ?? _translations.LastOrDefault();
        }

        private static List<TranslationsXml> BuildVersionedTranslations(string translationsPath)
        {
            var directory = new DirectoryInfo(translationsPath);
            var versioned = from translationFile in directory.GetFiles("Translations.*.xml")
                            select new { translationFile, match = VersionPattern.Match(translationFile.Name) }
                            into e
                            where e.match.Success
                            select new TranslationsXml(Version.Parse(e.match.Groups["version"].Value), e.translationFile.FullName)
                            into t
                            orderby t.Version descending
                            select t;
            return versioned.ToList();
        }

        private static TranslationsXml BuildCurrentTranslations(string translationsPath, IEnumerable<TranslationsXml> translations)
        {
            // An unversioned Translations.xml takes precedence and gets version 0.0.0. Otherwise
            // the newest versioned file is current, or null when there is none.
            var currentTranslationsFilename = Path.Combine(translationsPath, "Translations.xml");
            if (!File.Exists(currentTranslationsFilename))
            {
                return translations.FirstOrDefault();
            }
            return new TranslationsXml(new Version(0, 0, 0), currentTranslationsFilename);
        }
    }
}
