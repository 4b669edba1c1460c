using System;
using System.Collections.Generic;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Fonts;

namespace NetTools.Render.Rendering;

/// <summary>
///     Custom font resolver that uses a collection of custom fonts.
/// </summary>
public class CustomFontResolver : IFontResolver
{
    private static CustomFontResolver s_Singleton;
    private readonly Dictionary<string, CustomFontInfo> _fonts = new Dictionary<string, CustomFontInfo>();

    /// <summary>
    ///     Gets the custom font resolver.
    /// </summary>
    public static CustomFontResolver Get => s_Singleton ?? (s_Singleton = new CustomFontResolver());

    // Only private so singleton.
    private CustomFontResolver()
    {
    }

    /// <summary>
    ///     Add a font using a filename.
    /// </summary>
    /// <param name="familyName">Font family name.</param>
    /// <param name="style">Font style.</param>
    /// <param name="filename">Font filename.</param>
    /// <param name="simulateBold">Simulate bold font style.</param>
    /// <param name="simulateItalic">Simulate italic font style.</param>
    public void AddFont(string familyName, XFontStyle style, string filename, bool simulateBold = false,
        bool simulateItalic = false)
    {
        byte[] fontData = File.ReadAllBytes(filename);
        AddFont(familyName, style, fontData, simulateBold, simulateItalic);
    }

    /// <summary>
    ///     Add a font using bytes.
    /// </summary>
    /// <param name="familyName">Font family name.</param>
    /// <param name="style">Font style.</param>
    /// <param name="data">Font data.</param>
    /// <param name="simulateBold">Simulate bold font style.</param>
    /// <param name="simulateItalic">Simulate italic font style.</param>
    public void AddFont(string familyName, XFontStyle style, byte[] data, bool simulateBold = false,
        bool simulateItalic = false)
    {
        AddFontHelper(familyName, style, data, false, false);

        if (simulateBold && (style & XFontStyle.Bold) == 0)
        {
            AddFontHelper(familyName, style | XFontStyle.Bold, data, true, false);
        }

        if (simulateItalic && (style & XFontStyle.Italic) == 0)
        {
            AddFontHelper(familyName, style | XFontStyle.Italic, data, false, true);
        }

        if (simulateBold && (style & XFontStyle.Bold) == 0 && simulateItalic && (style & XFontStyle.Italic) == 0)
        {
            AddFontHelper(familyName, style | XFontStyle.BoldItalic, data, true, true);
        }
    }

    private void AddFontHelper(string familyName, XFontStyle style, byte[] data, bool simulateBold, bool simulateItalic)
    {
        var fontInfo = new CustomFontInfo
        {
            FaceName = familyName.ToLower(),
            Data = data,
            SimulateBold = simulateBold,
            SimulateItalic = simulateItalic
        };

        if ((style & XFontStyle.Bold) > 0)
        {
            fontInfo.FaceName += "|b";
        }

        if ((style & XFontStyle.Italic) > 0)
        {
            fontInfo.FaceName += "|i";
        }

        _fonts[fontInfo.FaceName.ToLower()] = fontInfo;
    }

    /// <summary>
    ///     Resolve a typeface using the passed parameters.
    /// </summary>
    /// <param name="familyName">Font family name.</param>
    /// <param name="isBold">Font is bold.</param>
    /// <param name="isItalic">Font is italic.</param>
    /// <returns>A resolved font object.</returns>
    public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
    {
        string fullFaceName = familyName.ToLower() + (isBold ? "|b" : "") + (isItalic ? "|i" : "");

        if (!_fonts.TryGetValue(fullFaceName, out CustomFontInfo fontInfo))
        {
            return PlatformFontResolver.ResolveTypeface(familyName, isBold, isItalic);
        }

        return new FontResolverInfo(fontInfo.FaceName, fontInfo.SimulateBold, fontInfo.SimulateItalic);
    }

    /// <summary>
    ///     Get a custom font's data.
    /// </summary>
    /// <param name="faceName">The complete font face name including any '|' decorations.</param>
    /// <returns>The typeface font byte data.</returns>
    /// <exception cref="ArgumentException">If the font can't be found.</exception>
    public byte[] GetFont(string faceName)
    {
        if (_fonts.TryGetValue(faceName, out CustomFontInfo fontInfo))
        {
            return fontInfo.Data;
        }

        throw new ArgumentException("Invalid typeface name '" + faceName + "'");
    }

    private struct CustomFontInfo
    {
        internal string FaceName;
        internal byte[] Data;
        internal bool SimulateBold;
        internal bool SimulateItalic;
    }
}
