namespace PDFjet.NET {
/**
 *  Used to define the appearance of table cell borders.
 */
public class Border {

    /// <summary>
    /// Distinct single-bit flags, so several borders can be combined with bitwise OR.
    /// </summary>
    public const int TOP    = 0x10000;
    public const int BOTTOM = 0x20000;
    public const int LEFT   = 0x40000;
    public const int RIGHT  = 0x80000;

}   // End of Border.cs
} // End of namespace PDFjet.NET
