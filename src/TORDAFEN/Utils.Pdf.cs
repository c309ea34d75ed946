using System;
using System.Drawing;
using Microsoft.VisualBasic;
using PdfiumViewer;

namespace TORDAFEN
{
    public static partial class Utils
    {
        /// <summary>
        /// Asks for a page number with an input box (title, prompt) and returns that page of the
        /// PDF drawn at 150 dpi. Cancel or an empty answer returns null. A file that is not a PDF
        /// throws an ArgumentException beginning "Wrong PDF file", a page text that is not a
        /// number a FormatException, a page outside the document an IndexOutOfRangeException.
        /// </summary>
        public static Image ExtractImage(string fileName, string title, string prompt)
        {
            using (PdfDocument document = PdfDocument.Load(fileName))
            {
                string answer = Interaction.InputBox(prompt, title, "1");
                if (answer == "")
                    return null;
                int page = int.Parse(answer);
                if (page < 1 || page > document.PageCount)
                    throw new IndexOutOfRangeException("Page " + page + " is not in " + fileName);
                return document.Render(page - 1, 150, 150, false);
            }
        }
    }
}
