namespace PDFjet.NET {
public class Operation {

    /// <summary>
    /// PDF path-painting operators: S strokes, s closes and strokes, f fills.
    /// </summary>
    public static readonly char STROKE  = 'S';
    public static readonly char ClOSE   = 's';
    public static readonly char FILL    = 'f';

}	// End of Operation.cs
} // End of namespace PDFjet.NET
