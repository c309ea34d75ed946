// Stand-in for PDFjet.NET's Image: a JPEG stream placed on a page by PDFsharp, one pixel to
// one point before scaling.
using System.IO;
using PdfSharp.Drawing;

namespace PDFjet.NET {
    public class Image {
        private readonly XImage image;
        private float x;
        private float y;
        private float scale = 1f;

        public Image(PDF pdf, Stream stream, int imageType) {
            image = XImage.FromStream(stream);
        }

        public void SetLocation(float x, float y) {
            this.x = x;
            this.y = y;
        }

        public void ScaleBy(float factor) {
            scale = factor;
        }

        /// <summary>Draws the image and returns the x, y of its lower right corner.</summary>
        public float[] DrawOn(Page page) {
            float w = image.PixelWidth * scale;
            float h = image.PixelHeight * scale;
            using (XGraphics graphics = page.Graphics()) {
                graphics.DrawImage(image, x, y, w, h);
            }
            return new float[] { x + w, y + h };
        }
    }
}
