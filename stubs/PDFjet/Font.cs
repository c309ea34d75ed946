// Stand-in for PDFjet.NET's Font: a font name and size, drawn by PDFsharp through FontFileResolver.
using PdfSharp.Drawing;

namespace PDFjet.NET {
    public class Font {
        private readonly string name;
        private float size = 12f;

        public Font(PDF pdf, CoreFont coreFont) : this(pdf, "Helvetica") {
        }

        public Font(PDF pdf, string fontName) {
            name = fontName;
        }

        public void SetSize(float fontSize) {
            size = fontSize;
        }

        internal XFont ToXFont() {
            return new XFont(name, size);
        }
    }
}
