/*
 * Holds shared constants and culture checks for rendering: where translations and assets live,
 * which font names layouts get, and whether the current UI language (Chinese, Korean or Japanese)
 * needs the embedded CJK font.
 */
using System.Globalization;
using System.IO;

namespace NetTools.Render
{
    public static class Globals
    {
        public const string TranslationsRoot = "Translations";
        public const string NormalFont = "";
        public const string CjkFont = "NotoSansCJKsc-Regular.otf";
        public static bool UnicodeRequired
        {
            get
            {
                var twolc = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
                return twolc == "zh" || twolc == "ko" || twolc == "ja";
            }
        }
        public static readonly string AssetPath = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Assets");
    }
}
