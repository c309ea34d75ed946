using System.Drawing;

namespace TORDAFEN
{
    /// <summary>
    /// Axis-aligned frame dragged on the picture to cut out an elevation. The first point is the
    /// anchor; each later AddPoint sets the opposite corner and derives the other two.
    /// </summary>
    public class FigureRectangleClass : FigureClass
    {
        public bool IsPainting;

        public FigureRectangleClass(Color DC, int PW) : base(DC, PW) { }

        // Same four-corner scheme as MeasureObjectRectangle: the first point is stored four
        // times, and after DeletteRangeOfPoints(1, 3) the next point gives corners 1 to 3.
        public override void AddPoint(int px, int py)
        {
            if (Points.Count > 0)
            {
                base.AddPoint(px, Points[0].Y);
                base.AddPoint(px, py);
                base.AddPoint(Points[0].X, py);
            }
            else
            {
                for (int i = 0; i < 4; i++)
                    base.AddPoint(px, py);
            }
            CalculateLimitedPoints();
        }

        public override void PaintExtended(Graphics g, PictureBoxExtended pb)
        {
            if (Points.Count >= 4)
            {
                Pen pn = new Pen(DefaultColor, DefaultPenWidth);
                g.DrawPolygon(pn, Points.ToArray());
                pn.Dispose();
            }
        }
    }
}
