using System.Xml;
using System.Linq;

namespace NetTools.Render.Translations;

/// <summary>
///     Reads the master translations file.
/// </summary>
public class TranslationsXml : ITranslationsXml
{
    private readonly string _filePath;
    private XmlDocument _document;

    public System.Version Version { get; }

    /// <summary>
    ///     Initializes a new instance of the <see cref="TranslationsXml" /> class.
    /// </summary>
    /// <param name="version">Version of the master translations file.</param>
    /// <param name="filePath">Path to the master translations file.</param>
    public TranslationsXml(System.Version version, string filePath)
    {
        Version = version;
        _filePath = filePath;
    }

    /// <summary>
    ///     Translate the given message ID and return the translation in a render context.
    /// </summary>
    /// <param name="id">Identifier of the message.</param>
    /// <param name="language">Language to use for translation.</param>
    /// <returns>Translation in the render syntax.</returns>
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

        _document = new XmlDocument { XmlResolver = null };
        _document.Load(_filePath);
    }

    private string GetTranslationsXmlEntry(string id, string language)
    {
        XmlNodeList nodes = _document.SelectNodes($"//trans-unit[@name='{id}']/*");
        if (nodes == null || nodes.Count == 0)
        {
            return $"[{id}:{language}]";
        }

        var attributes = nodes.OfType<XmlNode>().Where(l => l.Attributes != null && l.Attributes.Count > 0).ToList();

        XmlNode entry = attributes.FirstOrDefault(l => l.Attributes?[0].Value == language)
                        ?? attributes.FirstOrDefault(l => TwoLetterCode(l.Attributes?[0].Value) == TwoLetterCode(language));

        return entry?.InnerText ?? $"[{id}:{language}]";
    }

    private static string TwoLetterCode(string language)
    {
        return language?.Split('-')[0].ToLower();
    }
}
