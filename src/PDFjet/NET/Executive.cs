/*
 * Gives the Executive page size as width-height pairs; landscape swaps the two values.
 */
using System.Drawing.Imaging;


namespace PDFjet.NET
{
    public class Executive
    {
        //TYPES OF PAGE (PORTRAIT - LANDSCAPE)
        public static readonly float[] PORTRAIT = new float[] { 522.0f, 756.0f };
        public static readonly float[] LANDSCAPE = new float[] { 756.0f, 522.0f };
    }
}
