// Stand-in for the PdfiumViewer library (not served by any registry): only the members that
// Utils.ExtractImage calls. It renders through the native PDFium (libpdfium.so from the NuGet
// package bblanchon.PDFium.Linux, copied next to the program by TORDAFEN.csproj).
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace PdfiumViewer
{
    public class PdfDocument : IDisposable
    {
        private IntPtr document;

        static PdfDocument()
        {
            NativeMethods.FPDF_InitLibrary();
        }

        private PdfDocument(IntPtr document)
        {
            this.document = document;
        }

        /// <summary>
        /// Opens a PDF file. A file that PDFium cannot read as a PDF throws an ArgumentException
        /// whose message begins with "Wrong PDF file".
        /// </summary>
        public static PdfDocument Load(string path)
        {
            IntPtr document = NativeMethods.FPDF_LoadDocument(path, null);
            if (document == IntPtr.Zero)
                throw new ArgumentException("Wrong PDF file: " + path + " (PDFium error " + NativeMethods.FPDF_GetLastError() + ")");
            return new PdfDocument(document);
        }

        public int PageCount
        {
            get { return NativeMethods.FPDF_GetPageCount(document); }
        }

        /// <summary>
        /// Draws the page (0-based) on a white bitmap; the size follows the page size in points
        /// (1/72 inch) and the resolution.
        /// </summary>
        public Image Render(int page, float dpiX, float dpiY, bool forPrinting)
        {
            IntPtr pdfPage = NativeMethods.FPDF_LoadPage(document, page);
            try
            {
                int width = (int)Math.Round(NativeMethods.FPDF_GetPageWidth(pdfPage) * dpiX / 72);
                int height = (int)Math.Round(NativeMethods.FPDF_GetPageHeight(pdfPage) * dpiY / 72);
                Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
                using (Graphics graphics = Graphics.FromImage(bitmap))
                    graphics.Clear(Color.White);
                BitmapData data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
                // PDFium draws straight into the bitmap's pixels (BGRA, as in Format32bppArgb).
                IntPtr pdfBitmap = NativeMethods.FPDFBitmap_CreateEx(width, height, NativeMethods.FPDFBitmap_BGRA, data.Scan0, data.Stride);
                NativeMethods.FPDF_RenderPageBitmap(pdfBitmap, pdfPage, 0, 0, width, height, 0, NativeMethods.FPDF_ANNOT | (forPrinting ? NativeMethods.FPDF_PRINTING : 0));
                NativeMethods.FPDFBitmap_Destroy(pdfBitmap);
                bitmap.UnlockBits(data);
                return bitmap;
            }
            finally
            {
                NativeMethods.FPDF_ClosePage(pdfPage);
            }
        }

        public void Dispose()
        {
            if (document != IntPtr.Zero)
            {
                NativeMethods.FPDF_CloseDocument(document);
                document = IntPtr.Zero;
            }
        }

        private static class NativeMethods
        {
            public const int FPDFBitmap_BGRA = 4;
            public const int FPDF_ANNOT = 0x01;
            public const int FPDF_PRINTING = 0x800;

            [DllImport("pdfium")]
            public static extern void FPDF_InitLibrary();

            [DllImport("pdfium")]
            public static extern IntPtr FPDF_LoadDocument([MarshalAs(UnmanagedType.LPUTF8Str)] string path, string password);

            [DllImport("pdfium")]
            public static extern uint FPDF_GetLastError();

            [DllImport("pdfium")]
            public static extern int FPDF_GetPageCount(IntPtr document);

            [DllImport("pdfium")]
            public static extern IntPtr FPDF_LoadPage(IntPtr document, int index);

            [DllImport("pdfium")]
            public static extern double FPDF_GetPageWidth(IntPtr page);

            [DllImport("pdfium")]
            public static extern double FPDF_GetPageHeight(IntPtr page);

            [DllImport("pdfium")]
            public static extern IntPtr FPDFBitmap_CreateEx(int width, int height, int format, IntPtr firstScan, int stride);

            [DllImport("pdfium")]
            public static extern void FPDF_RenderPageBitmap(IntPtr bitmap, IntPtr page, int startX, int startY, int sizeX, int sizeY, int rotate, int flags);

            [DllImport("pdfium")]
            public static extern void FPDFBitmap_Destroy(IntPtr bitmap);

            [DllImport("pdfium")]
            public static extern void FPDF_ClosePage(IntPtr page);

            [DllImport("pdfium")]
            public static extern void FPDF_CloseDocument(IntPtr document);
        }
    }
}
