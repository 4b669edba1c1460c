/*
 * Supplies PDFsharp with font bytes held in memory, keyed by the lower-cased family name plus "|b"
 * and "|i" style suffixes. Registration can also add simulated bold and italic variants that reuse
 * the same bytes. ResolveTypeface builds the same key to find them and hands unknown families to
 * the platform resolver. The face name it returns is the key that GetFont later looks up.
 */
using System.Collections.Generic;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using XFontStyle = PdfSharp.Drawing.XFontStyleEx;

namespace NetTools.Render.Rendering
{
    /// <summary>
    /// Font resolver that serves registered font data and falls back to the platform resolver
    /// </summary>
    /// <remarks>
    /// Fonts are registered through the
    /// <see cref="AddFont(string,PdfSharp.Drawing.XFontStyle,string,bool,bool)"/>
    /// and
    /// <see cref="AddFont(string,PdfSharp.Drawing.XFontStyle,byte[],bool,bool)"/>
    /// functions
    /// </remarks>
    public class CustomFontResolver : IFontResolver
    {
        /// <summary>
        /// Stored by value in the dictionary; FaceName also serves as the lookup key.
        /// </summary>
        private struct CustomFontInfo
        {
            internal string FaceName;
            internal byte[] Data;
            internal bool SimulateBold;
            internal bool SimulateItalic;
        }

        /// <summary> Singleton instance </summary>
        public static CustomFontResolver Get => s_Singleton ?? (s_Singleton = new CustomFontResolver());
        private static CustomFontResolver s_Singleton;

        private readonly Dictionary<string, CustomFontInfo> _fonts = new Dictionary<string, CustomFontInfo>();
        private CustomFontResolver()
        { }

        /// <summary>
        /// Registers a font read from a file.
        /// </summary>
        public void AddFont(string familyName, XFontStyle style, string filename, bool simulateBold = false, bool simulateItalic = false)
        {
            var data = File.ReadAllBytes(filename);
            AddFont(familyName, style, data, simulateBold, simulateItalic);
        }

        /// <summary>Manual data override</summary>
        public void AddFont(string familyName, XFontStyle style, byte[] data, bool simulateBold = false, bool simulateItalic = false)
        {
            // Example: family "Noto", Regular, with both simulations registers "noto", "noto|b"
            // with simulated bold, "noto|i" with simulated italic and "noto|b|i" with both. A
            // style that is already Bold gets no simulated bold, so Bold plus simulateItalic adds
            // only "noto|b|i" with simulated italic.
            AddFontHelper(familyName, style, data, false, false);
            if (simulateBold && (style & XFontStyle.Bold) == 0)
                AddFontHelper(familyName, style | XFontStyle.Bold, data, true, false);
            if (simulateItalic && (style & XFontStyle.Italic) == 0)
                AddFontHelper(familyName, style | XFontStyle.Italic, data, false, true);
            if (simulateBold && (style & XFontStyle.Bold) == 0 &&
                simulateItalic && (style & XFontStyle.Italic) == 0)
                AddFontHelper(familyName, style | XFontStyle.Bold | XFontStyle.Italic, data, true, true);
        }
        private void AddFontHelper(string familyName, XFontStyle style, byte[] data, bool simulateBold, bool simulateItalic)
        {
            var info = new CustomFontInfo
            {
                FaceName = familyName.ToLower(),
                Data = data,
                SimulateBold = simulateBold,
                SimulateItalic = simulateItalic
            };

            if ((style & XFontStyle.Bold) != 0)
                info.FaceName += "|b";

            if ((style & XFontStyle.Italic) != 0)
                info.FaceName += "|i";

            // Registering the same family and style again replaces the earlier entry.
            _fonts[info.FaceName.ToLower()] = info;
        }

        /// <summary>
        /// Resolves typeface if this object has been used to register typefaces.
        /// Typefaces are identified by both font family name and style; unregistered
        /// typefaces are resolved by the platform font resolver
        /// </summary>
        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
        {
            // Example: "Noto", bold, not italic gives the key "noto|b", matching the key
            // AddFontHelper built.
            var keyName = familyName.ToLower() + (isBold ? "|b" : "") + (isItalic ? "|i" : "");
            if (!_fonts.TryGetValue(keyName, out var info))
                return PlatformFontResolver.ResolveTypeface(familyName, isBold, isItalic);
            return new FontResolverInfo(info.FaceName, info.SimulateBold, info.SimulateItalic);
        }

        public byte[] GetFont(string faceName)
        {
            if (_fonts.TryGetValue(faceName, out var info))
                return info.Data;
            // Only keys registered here are served; any other face name raises ArgumentException.
            throw new System.ArgumentException("Invalid typeface name '" + faceName + "'");
        }
    }
}
