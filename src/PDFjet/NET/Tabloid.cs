/*
 * Holds the tabloid page size as width-height pairs, portrait then landscape.
 */
namespace PDFjet.NET
{
    public class Tabloid
    {
        public Tabloid(){}
        public static readonly float[] PORTRAIT =  { 792.0f, 1224.0f };
        public static readonly float[] LANDSCAPE = { 1224.0f, 792.0f };
    }
}
