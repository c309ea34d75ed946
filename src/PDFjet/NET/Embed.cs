namespace PDFjet.NET {
    /// <summary>A static class that is used to decide if a font should be embedded.</summary>
    public class Embed {
        /// <summary>
        /// Pass YES to embed the font in the PDF, NO otherwise.
        /// </summary>
        public static readonly bool YES = true;
        public static readonly bool NO = false;
    }   // End of Embed.cs
}
