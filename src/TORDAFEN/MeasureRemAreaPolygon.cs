/*
 * Adds cursor handling for area groups whose last area is a polygon. A zoom-view mouse point is
 * mapped to original coordinates and can be snapped against the polygon's last point. It becomes
 * the polygon's cursor only when FArea reports it inside. Nothing changes when the group is empty,
 * the last area is not a MeasureAreaPolygon, or the point lies outside FArea.
 */
namespace TORDAFEN
{
    public class MeasureRemAreaPolygon : MeasureRemArea
    {
        public void ChangeCursorPoint(int px, int py, MeasureArea FArea)
        {
            MeasureArea LastArea = GetLastArea();
            if (LastArea != null)
            {
                if (LastArea is MeasureAreaPolygon)
                {
                    // A point outside FArea leaves the previous cursor in place instead of
                    // clearing it.
                    if (FArea.IsPointInsideArea(px, py))
                    {
                        ((MeasureAreaPolygon)LastArea).ChangeCursorPoint(px, py);
                    }
                }
            }
        }

        public void ChangeCursorPointFromZoom(int px, int py, MeasureArea FArea, double[,] TMatrix_ZoomToOrig)
        {
            System.Drawing.Point TrP = Utils.TransformPoint_ZoomToOrig(new System.Drawing.Point(px, py), TMatrix_ZoomToOrig);
            ChangeCursorPoint(TrP.X, TrP.Y, FArea);
        }
        public void ChangeCursorPointFromZoomWithAlign(int px, int py, MeasureArea FArea, double[,] TMatrix_ZoomToOrig)
        {
            MeasureArea LastArea = GetLastArea();
            if (LastArea != null)
            {
                if (LastArea is MeasureAreaPolygon)
                {
                    System.Drawing.Point TrP = Utils.TransformPoint_ZoomToOrig(new System.Drawing.Point(px, py), TMatrix_ZoomToOrig);
                    // Snapping needs an anchor, so a polygon with no points takes the mapped point
                    // unaligned.
                    if (LastArea.Points.Count > 0)
                    {
                        int TrX = TrP.X;
                        int TrY = TrP.Y;
                        alignLineEndPoint.calcAlignedPoint(LastArea.Points[LastArea.Points.Count - 1], TrP, ref TrX, ref TrY);
                        TrP.X = TrX;
                        TrP.Y = TrY;
                    }
                    // The inside test uses the snapped point, not the raw mouse position.
                    if (FArea.IsPointInsideArea(TrP.X, TrP.Y))
                    {
                        ((MeasureAreaPolygon)LastArea).ChangeCursorPoint(TrP.X, TrP.Y);
                    }
                }
            }
        }//ChangeCursorPointFromZoomWithAlign
    }//class MeasureRemAreaPolygon
}
