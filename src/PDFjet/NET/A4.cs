namespace PDFjet.NET {
    /// <summary>Used for ISO A4 standard page size.</summary>
    public class A4 {
        /// <summary>ISO A4 - Portrait.</summary>
        public static readonly float[] PORTRAIT  = { 595.0f, 842.0f };

        /// <summary>ISO A4 - Landscape.</summary>
        public static readonly float[] LANDSCAPE = { 842.0f, 595.0f };
    }   // End of A4.cs
}
