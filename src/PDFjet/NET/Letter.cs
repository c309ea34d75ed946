namespace PDFjet.NET {
    /// <summary>Used for default US Letter page size.</summary>
    public class Letter {
        /// <summary>Letter - Portrait</summary>
        public static readonly float[] PORTRAIT = { 612.0f, 792.0f };

        /// <summary>Letter - Landscape</summary>
        public static readonly float[] LANDSCAPE = {  792.0f, 612.0f };
    }   // End of Letter.cs
}
