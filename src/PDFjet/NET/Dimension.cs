using PDFjet.NET;

namespace PDFjet.NET
{
    /// <summary>
    /// Plain width and height holder with no checks, so negative or zero values are stored as
    /// given.
    /// </summary>
    public class Dimension
    {
        internal float w;
        internal float h;

        /**
         *  Used to create a new instance of the Dimension class.
         *
         *  @param width the width of the component.
         *  @param height the height of the component.
         */
        public Dimension(float width, float height)
        {
            w = width;
            h = height;
        }

        /**
         *  Returns the width of the component.
         *
         *  @return the width of the component.
         */
        public float GetWidth()
        {
            return w;
        }

        /**
         *  Returns the the height of the component.
         *
         *  @return the height of the component.
         */
        public float GetHeight()
        {
            return h;
        }
    }
}
