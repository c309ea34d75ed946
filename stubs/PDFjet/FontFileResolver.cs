// Part of the PDFjet.NET stand-in: gives PDFsharp a font file for each font name the code
// uses, from Debian's fonts-ipafont-mincho and fonts-dejavu-core.
using System.Collections.Generic;
using System.IO;
using PdfSharp.Fonts;

namespace PDFjet.NET {
    internal class FontFileResolver : IFontResolver {
        private static readonly Dictionary<string, string> files = new Dictionary<string, string> {
            { "KozMinProVI-Regular", "/usr/share/fonts/opentype/ipafont-mincho/ipam.ttf" },
            { "Helvetica", "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf" },
        };

        public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic) {
            return files.ContainsKey(familyName) ? new FontResolverInfo(familyName) : null;
        }

        public byte[] GetFont(string faceName) {
            return File.ReadAllBytes(files[faceName]);
        }
    }
}
