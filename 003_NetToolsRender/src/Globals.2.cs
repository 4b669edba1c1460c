using System.Threading;

namespace NetTools.Render;

/// <summary>
///     Common values for render.
/// </summary>
public static class Globals
{
    /// <summary>
    ///     Path to the render assets (fonts, layout files, etc.).
    /// </summary>
    public const string AssetPath = "Assets";

    /// <summary>
    ///     Relative path to the translations directory.
    /// </summary>
    public const string TranslationsRoot = "Translations";

    /// <summary>
    ///     Name of the default font used by the render engine.
    /// </summary>
    public const string NormalFont = "";

    /// <summary>
    ///     Name of the CJK font used by the render engine.
    /// </summary>
    public const string CjkFont = "NotoSansCJKsc-Regular.otf";

    /// <summary>
    ///     Returns true if the PDF document needs to use the Unicode font.
    /// </summary>
    /// <returns>True if the PDF needs Unicode support; otherwise false.</returns>
    public static bool UnicodeRequired
    {
        get
        {
            var language = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;

            return language is "zh" or "ko" or "ja";
        }
    }
}
