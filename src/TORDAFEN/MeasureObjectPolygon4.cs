/*
 * Collects four corners and keeps a cursor preview point while drawing. Mouse-move handlers call a
 * ChangeCursorPoint variant to set CursorPoint. Both paint paths draw the base outline, then a
 * dashed segment from the last corner to that point while the figure is unfinished.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace TORDAFEN
{
    /// <summary>
    /// Four-point reference object (Photo mode): the fourth point completes it, and its corners
    /// define the perspective correction.
    /// </summary>
    public class MeasureObjectPolygon4 : MeasureObject
    {
        /// <summary>
        /// Point.Empty means no cursor preview.
        /// </summary>
        public Point CursorPoint = Point.Empty;

        public MeasureObjectPolygon4(Color OC) : base(OC) { }

        public override void AddPoint(int px, int py)
        {
            base.AddPoint(px, py);
            // Completion happens when the count reaches exactly 4, which also ends the cursor
            // preview.
            if (Points.Count == 4)
                Complete();
        }

        public void ChangeCursorPoint(int px, int py)
        {
            // There is no preview before the first corner or after completion. Point.Empty is
            // (0,0), so a cursor exactly at the origin shows no preview.
            if (!Completed && Points.Count > 0)
                CursorPoint = new Point(px, py);
            else
                CursorPoint = Point.Empty;
        }

        public void ChangeCursorPointFromZoom(int px, int py, double[,] TMatrix_ZoomToOrig)
        {
            Point P = Utils.TransformPoint_ZoomToOrig(new Point(px, py), TMatrix_ZoomToOrig);
            ChangeCursorPoint(P.X, P.Y);
        }

        public void ChangeCursorPointFromZoomWithAlign(int px, int py, double[,] TMatrix_ZoomToOrig)
        {
            Point P = Utils.TransformPoint_ZoomToOrig(new Point(px, py), TMatrix_ZoomToOrig);
            if (Points.Count > 0)
            {
                int x = P.X, y = P.Y;
                // This is the same snap as MeasureFigure.AlignTo, against the last corner, applied
                // before the preview is stored.
                alignLineEndPoint.calcAlignedPoint(Points[Points.Count - 1], P, ref x, ref y);
                P = new Point(x, y);
            }
            ChangeCursorPoint(P.X, P.Y);
        }

        public override void Paint(Graphics g)
        {
            base.Paint(g);
            PaintCursor(g, Points.Count > 0 ? Points[Points.Count - 1] : Point.Empty, CursorPoint);
        }

        public override void ZoomPaint(Graphics g, double[,] TMatrix_OrigToZoom)
        {
            base.ZoomPaint(g, TMatrix_OrigToZoom);
            // Both points are mapped to the zoom view so the dashed segment lines up with the
            // zoomed outline.
            if (CursorPoint != Point.Empty && Points.Count > 0)
                PaintCursor(g, Utils.TransformPoint_OrigToZoom(Points[Points.Count - 1], TMatrix_OrigToZoom), Utils.TransformPoint_OrigToZoom(CursorPoint, TMatrix_OrigToZoom));
        }

        // Dashed rubber band from the last point to the cursor while drawing.
        private void PaintCursor(Graphics g, Point Last, Point Cursor)
        {
            // The guard reads the CursorPoint field, not the Cursor argument, so it behaves the
            // same for the mapped point passed by ZoomPaint.
            if (CursorPoint == Point.Empty || Points.Count == 0 || Completed)
                return;
            Pen pn = new Pen(ObjectColor, 2);
            pn.DashStyle = DashStyle.Dash;
            g.DrawEllipse(pn, Cursor.X - 2, Cursor.Y - 2, 4, 4);
            g.DrawLine(pn, Last, Cursor);
            pn.Dispose();
        }
    }
}
