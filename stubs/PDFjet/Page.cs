// Stand-in for PDFjet.NET's Page: a PDFsharp page of the given size in points.
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace PDFjet.NET {
    public class Page {
        public float width;
        internal readonly float height;
        private readonly PdfPage page;

        public Page(PDF pdf, float[] pageSize) {
            width = pageSize[0];
            height = pageSize[1];
            page = pdf.document.AddPage();
            page.Width = XUnit.FromPoint(width);
            page.Height = XUnit.FromPoint(height);
        }

        /// <summary>A drawing surface over what the page already holds, y going down from the top.</summary>
        internal XGraphics Graphics() {
            return XGraphics.FromPdfPage(page, XGraphicsPdfPageOptions.Append);
        }
    }
}
