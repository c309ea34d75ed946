// Stand-in for PDFjet.NET's PDF (the library is not served): a document written to a stream
// by PDFsharp on Close.
using System.IO;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace PDFjet.NET {
    public class PDF {
        internal readonly PdfDocument document = new PdfDocument();
        private readonly Stream stream;

        static PDF() {
            if (GlobalFontSettings.FontResolver == null) {
                GlobalFontSettings.FontResolver = new FontFileResolver();
            }
        }

        public PDF(Stream stream) {
            this.stream = stream;
        }

        /// <summary>Writes the pages out and closes the stream.</summary>
        public void Close() {
            document.Save(stream, true);
        }
    }
}
