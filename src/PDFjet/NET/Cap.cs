namespace PDFjet.NET {
    /// <summary>Used to specify the line end style.</summary>
    public class Cap {
        /// <summary>The square end of the line terminates exactly at the endpoint of the path.</summary>
        public static readonly int BUTT = 0;

        /// <summary>The square cap gets replaced by a half circle with the diameter equal the line width.</summary>
        public static readonly int ROUND = 1;

        /// <summary>Add a projecting square extension equal the line width to each end of the dash.</summary>
        public static readonly int PROJECTING_SQUARE = 2;
    }   // End of Cap.cs
}
