namespace PDFjet.NET {
    /// <summary>Used for specifying the page display mode.</summary>
    public class PageMode {
        /// <summary>Neither document outline nor attachments are visible.</summary>
        public const string USE_NONE = "UseNone";

        /// <summary>Document outline visible.</summary>
        public const string USE_OUTLINES = "UseOutlines";

        /// <summary>Thumbnail images visible.</summary>
        public const string USE_THUMBS = "UseThumbs";

        /// <summary>Full-screen mode, with no menu bar, window controls, or any other window visible.</summary>
        public const string FULL_SCREEN = "FullScreen";

        /// <summary>Optional content group panel visible.</summary>
        public const string USE_OC = "UseOC";

        /// <summary>Attachments panel visible.</summary>
        public const string USE_ATTACHMENTS = "UseAttachments";
    }   // End of PageMode.cs
}
