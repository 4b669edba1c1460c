/*
 * Stand-in for MigraDocXML's Document, which no registry serves: the MigraDoc document built from
 * a layout, rendered to PDF on request.
 */
using MigraDoc.Rendering;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace MigraDocXML
{
    public class Document
    {
        private readonly MigraDoc.DocumentObjectModel.Document _model;

        internal Document(MigraDoc.DocumentObjectModel.Document model)
        {
            _model = model;
        }

        public MigraDoc.DocumentObjectModel.Document GetDocumentModel()
        {
            return _model;
        }

        /// <summary>Renders the PDF; PDFsharp 6 always writes Unicode text, so the flag changes nothing.</summary>
        public PdfDocument AddGraphics(bool unicode)
        {
            if (GlobalFontSettings.FallbackFontResolver == null)
            {
                GlobalFontSettings.FallbackFontResolver = new SystemFontResolver();
            }

            var renderer = new PdfDocumentRenderer { Document = _model };
            renderer.RenderDocument();
            return renderer.PdfDocument;
        }
    }
}
