/*
 * Stand-in for the fonts a Windows host has installed: PDFsharp finds no system fonts on Linux, so
 * every family that no other resolver serves is drawn with the machine's DejaVu Sans
 * (fonts-dejavu-core), italic simulated.
 */
using System.IO;
using PdfSharp.Fonts;

namespace MigraDocXML
{
    public class SystemFontResolver : IFontResolver
    {
        private const string FontFolder = "/usr/share/fonts/truetype/dejavu";

        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
        {
            return new FontResolverInfo(isBold ? "DejaVuSans-Bold" : "DejaVuSans", false, isItalic);
        }

        public byte[] GetFont(string faceName)
        {
            return File.ReadAllBytes(Path.Combine(FontFolder, faceName + ".ttf"));
        }
    }
}
