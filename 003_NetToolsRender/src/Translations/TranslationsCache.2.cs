using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace NetTools.Render.Translations;

public class TranslationsCache : ITranslationsCache
{
    private static readonly Regex VersionPattern = new("^Translations\\.(?<version>\\d+\\.\\d+\\.\\d+)\\.xml$");
    private readonly bool _isRelease;
    private readonly TranslationsXml _currentVersion;
    private readonly List<TranslationsXml> _translations;

    public TranslationsCache(string translationsPath, bool isRelease)
    {
        _isRelease = isRelease;
        _translations = BuildVersionedTranslations(translationsPath);
        _currentVersion = BuildCurrentTranslations(translationsPath, _translations);
    }

    public ITranslationsXml ForVersion(string version)
    {
        if (!_isRelease || !System.Version.TryParse(version, out Version parsedVersion))
        {
            return _currentVersion;
        }

        return _translations.FirstOrDefault(t => t.Version <= parsedVersion)
            ?? _translations.LastOrDefault();
    }

    private static List<TranslationsXml> BuildVersionedTranslations(string translationsPath)
    {
        return new DirectoryInfo(translationsPath)
            .GetFiles("Translations.*.xml")
            .Select(translationFile => new { translationFile, match = VersionPattern.Match(translationFile.Name) })
            .Where(e => e.match.Success)
            .Select(e => new TranslationsXml(System.Version.Parse(e.match.Groups["version"].Value), e.translationFile.FullName))
            .OrderByDescending(t => t.Version)
            .ToList();
    }

    private static TranslationsXml BuildCurrentTranslations(string translationsPath, IEnumerable<TranslationsXml> translations)
    {
        string currentFile = Path.Combine(translationsPath, "Translations.xml");
        if (!File.Exists(currentFile))
        {
            return translations.FirstOrDefault();
        }

        return new TranslationsXml(new Version(0, 0, 0), currentFile);
    }
}
