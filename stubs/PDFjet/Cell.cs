// Stand-in for PDFjet.NET's Cell: one table cell's text, font, padding and background colour.
using PdfSharp.Drawing;

namespace PDFjet.NET {
    public class Cell {
        internal readonly Font font;
        internal readonly string text;
        internal float topPadding = 2f;
        internal float bottomPadding = 2f;
        internal const float sidePadding = 2f;
        internal XColor? bgColor;

        public Cell(Font font, string text) {
            this.font = font;
            this.text = text;
        }

        public void SetTopPadding(float padding) {
            topPadding = padding;
        }

        public void SetBottomPadding(float padding) {
            bottomPadding = padding;
        }

        /// <summary>Sets the background from a Color.ToArgb() value.</summary>
        public void SetBgColor(int argb) {
            bgColor = XColor.FromArgb(argb);
        }
    }
}
