namespace PDFjet.NET {
    /// <summary>Used for JIS B5 standard page size.</summary>
    public class B5 {
        /// <summary>B5 - Portrait.</summary>
        public static readonly float[] PORTRAIT = { 516.0f, 729.0f };

        /// <summary>B5 - Landscape.</summary>
        public static readonly float[] LANDSCAPE = { 729.0f, 516.0f };
    }   // End of B5.cs
}
