using System.Drawing;

namespace TORDAFEN
{
    /// <summary>
    /// A pixel of a region: X is the column and Y the row of the label grid, with the pixel's
    /// colour.
    /// </summary>
    public class PointR
    {
        public int X;
        public int Y;
        public Color ColorP;

        public PointR(int X, int Y, Color ColorP)
        {
            this.X = X;
            this.Y = Y;
            this.ColorP = ColorP;
        }
    }
}
