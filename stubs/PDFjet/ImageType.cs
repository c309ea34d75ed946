// Stand-in for PDFjet.NET's ImageType: the image format codes the code passes to Image.
namespace PDFjet.NET {
    public class ImageType {
        public const int JPG = 0;
    }
}
