/*
 * Runs Utils.ExtractImage on short PDF texts written to temporary files, answering its page prompt
 * with a timer. It checks the page drawn for a valid answer, and the exception raised for a page
 * outside the document, a page text that is not a number, and a file that is not a PDF.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace TORDAFEN.Tests
{
    public class ExtractImageTests
    {
        // One 100 x 100 pt page with a black rectangle from (10, 10) to (50, 40), PDF y upwards.
        internal const string OnePagePdf = "%PDF-1.4\n1 0 obj<</Type/Catalog/Pages 2 0 R>>endobj\n"
            + "2 0 obj<</Type/Pages/Kids[3 0 R]/Count 1>>endobj\n"
            + "3 0 obj<</Type/Page/Parent 2 0 R/MediaBox[0 0 100 100]/Contents 4 0 R>>endobj\n"
            + "4 0 obj<</Length 16>>stream\n10 10 40 30 re f\nendstream endobj\ntrailer<</Root 1 0 R>>\n%%EOF\n";

        /// <summary>
        /// Calls ExtractImage on a file holding the text, typing the answer into the page prompt
        /// and pressing its OK button.
        /// </summary>
        private static Image Extract(string fileText, string answer)
        {
            // A new GUID in the file name gives each call a file of its own.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");
            File.WriteAllText(file, fileText);
            // The Windows Forms timer ticks on the UI thread, so it can find the prompt only while
            // ExtractImage holds the prompt open; it stops at the first find, so the prompt is
            // answered once.
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += (sender, e) =>
                {
                    Form prompt = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Text == "Page");
                    if (prompt == null)
                        return;
                    timer.Stop();
                    prompt.Controls.OfType<TextBox>().Single().Text = answer;
                    ((Button)prompt.AcceptButton).PerformClick();
                };
                timer.Start();
                try
                {
                    return Utils.ExtractImage(file, "Page", "Page number to load");
                }
                finally
                {
                    // The file is deleted whether ExtractImage returns or throws.
                    File.Delete(file);
                }
            }
        }

        [Fact]
        public void ChosenPageIsDrawnWithItsShapeInPlace()
        {
            using (Bitmap page = (Bitmap)Extract(OnePagePdf, "1"))
            {
                // A 100 x 100 pt page gives a square picture.
                Assert.Equal(page.Width, page.Height);
                // With PDF y turned into image rows, the rectangle spans 10–50 % across and 60–90
                // % down. The sample at (30 %, 75 %) falls inside and must be dark, while (30 %,
                // 25 %) lies above it and (70 %, 75 %) to its right, and both must be light.
                Assert.True(page.GetPixel(page.Width * 30 / 100, page.Height * 75 / 100).GetBrightness() < 0.2);
                Assert.True(page.GetPixel(page.Width * 30 / 100, page.Height * 25 / 100).GetBrightness() > 0.8);
                Assert.True(page.GetPixel(page.Width * 70 / 100, page.Height * 75 / 100).GetBrightness() > 0.8);
            }
        }

        [Fact]
        public void PageOutsideTheDocumentThrowsIndexOutOfRange()
        {
            // The document has a single page, so page 2 lies outside it.
            Assert.Throws<IndexOutOfRangeException>(() => Extract(OnePagePdf, "2"));
        }

        [Fact]
        public void PageTextThatIsNotANumberThrowsFormatException()
        {
            Assert.Throws<FormatException>(() => Extract(OnePagePdf, "a"));
        }

        [Fact]
        public void TextFileNamedPdfThrowsWrongPdfFile()
        {
            ArgumentException error = Assert.Throws<ArgumentException>(() => Extract("just some text\n", "1"));
            Assert.StartsWith("Wrong PDF file", error.Message);
        }
    }
}
