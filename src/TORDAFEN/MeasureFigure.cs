/*
 * Holds a figure's points and the editing steps the mouse handlers call. The FromZoom variants map
 * a view point through Utils with the given matrix and then defer to AddPoint, ChangePoint or
 * AddPointInsideArea. The WithAlign variants also snap the point against a neighbouring point
 * first. Moving a point takes two calls: IsMouseNearOfPoint records IndexOfPointToChange, and the
 * ChangePoint family then writes to that index until a deletion resets it to -1.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace TORDAFEN
{
    /// <summary>
    /// Base of the measuring figures: points in original-image coordinates, the view they belong
    /// to and the point-editing steps that the mouse handlers call.
    /// </summary>
    public class MeasureFigure
    {
        /// <summary>
        /// Order matters: the area formula and the closed outline join consecutive points, and the
        /// last point back to the first.
        /// </summary>
        public List<Point> Points = new List<Point>();
        public bool Completed;
        public ViewType View;
        public int ID;
        public double AreaValue;
        public bool IsChangePosOfPoint;
        /// <summary>
        /// -1 means no point is picked; only IsMouseNearOfPoint sets it, and the deletion methods
        /// reset it.
        /// </summary>
        public int IndexOfPointToChange = -1;
        // Alpha of the fill drawn over a completed area.
        public int TransParent = 50;

        public MeasureFigure() { }

        /// <summary>
        /// Copies the points and stored results but not the edit state, so the copy starts with
        /// IndexOfPointToChange at -1 and IsChangePosOfPoint false.
        /// </summary>
        public MeasureFigure(MeasureFigure f)
        {
            foreach (Point p in f.Points)
                Points.Add(p);
            Completed = f.Completed;
            View = f.View;
            ID = f.ID;
            AreaValue = f.AreaValue;
            TransParent = f.TransParent;
        }

        // Bounding box of the points, always current.
        public int LeftX { get { return Points.Count > 0 ? Points.Min(p => p.X) : 0; } }
        /// <summary>
        /// Like LeftX, this is recomputed by a full scan on each read; with no points all four
        /// return 0, where Points.Max alone would throw.
        /// </summary>
        public int RightX { get { return Points.Count > 0 ? Points.Max(p => p.X) : 0; } }
        public int TopY { get { return Points.Count > 0 ? Points.Min(p => p.Y) : 0; } }
        public int BottomY { get { return Points.Count > 0 ? Points.Max(p => p.Y) : 0; } }

        public void Complete()
        {
            Completed = true;
        }

        public bool IsEmpty()
        {
            return Points.Count == 0;
        }

        public virtual void AddPoint(int px, int py)
        {
            Points.Add(new Point(px, py));
        }

        public virtual void AddPointFromZoom(int px, int py, double[,] TMatrix_ZoomToOrig)
        {
            Point P = Utils.TransformPoint_ZoomToOrig(new Point(px, py), TMatrix_ZoomToOrig);
            AddPoint(P.X, P.Y);
        }

        /// <summary>
        /// Snaps against the current last point; on an empty figure the index is -1, so AlignTo
        /// leaves the first point as mapped.
        /// </summary>
        public virtual void AddPointFromZoomWithAlign(int px, int py, double[,] TMatrix_ZoomToOrig)
        {
            Point P = AlignTo(Points.Count - 1, Utils.TransformPoint_ZoomToOrig(new Point(px, py), TMatrix_ZoomToOrig));
            AddPoint(P.X, P.Y);
        }

        // The point is added only inside FArea.
        public virtual void AddPointInsideArea(int px, int py, MeasureArea FArea)
        {
            // Calls Points.Add directly instead of AddPoint, so an AddPoint override in a subclass
            // does not run here; a point outside FArea is dropped.
            if (FArea.IsPointInsideArea(px, py))
                Points.Add(new Point(px, py));
        }

        public virtual void AddPointInsideAreaFromZoom(int px, int py, MeasureArea FArea, double[,] TMatrix_ZoomToOrig)
        {
            Point P = Utils.TransformPoint_ZoomToOrig(new Point(px, py), TMatrix_ZoomToOrig);
            AddPointInsideArea(P.X, P.Y, FArea);
        }

        public virtual void AddPointInsideAreaFromZoomWithAlign(int px, int py, MeasureArea FArea, double[,] TMatrix_ZoomToOrig)
        {
            Point P = AlignTo(Points.Count - 1, Utils.TransformPoint_ZoomToOrig(new Point(px, py), TMatrix_ZoomToOrig));
            AddPointInsideArea(P.X, P.Y, FArea);
        }

        // Moves the point picked by IsMouseNearOfPoint.
        public virtual void ChangePoint(int px, int py)
        {
            // Guards against no pick (-1) and against an index left over after points were
            // removed.
            if (IndexOfPointToChange != -1 && IndexOfPointToChange < Points.Count)
                Points[IndexOfPointToChange] = new Point(px, py);
        }

        public virtual void ChangePointFromZoom(int px, int py, double[,] TMatrix_ZoomToOrig)
        {
            Point P = Utils.TransformPoint_ZoomToOrig(new Point(px, py), TMatrix_ZoomToOrig);
            ChangePoint(P.X, P.Y);
        }

        // Snaps against the previous point of the closed outline.
        public virtual void ChangePointFromZoomWithAlign(int px, int py, double[,] TMatrix_ZoomToOrig)
        {
            Point P = AlignTo(PreviousIndex(), Utils.TransformPoint_ZoomToOrig(new Point(px, py), TMatrix_ZoomToOrig));
            ChangePoint(P.X, P.Y);
        }

        public virtual void ChangePointInsideArea(int px, int py, MeasureArea FArea)
        {
            if (FArea.IsPointInsideArea(px, py))
                if (IndexOfPointToChange != -1 && IndexOfPointToChange < Points.Count)
                    Points[IndexOfPointToChange] = new Point(px, py);
        }

        public virtual void ChangePointInsideAreaFromZoom(int px, int py, MeasureArea FArea, double[,] TMatrix_ZoomToOrig)
        {
            Point P = Utils.TransformPoint_ZoomToOrig(new Point(px, py), TMatrix_ZoomToOrig);
            ChangePointInsideArea(P.X, P.Y, FArea);
        }

        public virtual void ChangePointInsideAreaFromZoomWithAlign(int px, int py, MeasureArea FArea, double[,] TMatrix_ZoomToOrig)
        {
            Point P = AlignTo(PreviousIndex(), Utils.TransformPoint_ZoomToOrig(new Point(px, py), TMatrix_ZoomToOrig));
            ChangePointInsideArea(P.X, P.Y, FArea);
        }

        private int PreviousIndex()
        {
            // Gives the point before the picked one, wrapping around: with 4 points, index 0
            // aligns to index 3 and index 2 to index 1. With no pick (-1) it yields the last
            // index, but ChangePoint then does nothing.
            return IndexOfPointToChange > 0 ? IndexOfPointToChange - 1 : Points.Count - 1;
        }

        private Point AlignTo(int index, Point P)
        {
            // An index outside the list, as on an empty figure, returns P unchanged.
            if (index >= 0 && index < Points.Count)
            {
                int x = P.X, y = P.Y;
                // calcAlignedPoint writes the adjusted coordinates back through x and y.
                alignLineEndPoint.calcAlignedPoint(Points[index], P, ref x, ref y);
                P = new Point(x, y);
            }
            return P;
        }

        // Undo on a completed figure wipes it; while drawing it removes the last point.
        public virtual void Undo(int X, int Y, double[,] TMatrix_ZoomToOrig)
        {
            if (Completed)
                DeletteAll();
            else if (Points.Count > 0)
                DeletteLastPoint();
        }

        public virtual void DeletteAll()
        {
            // Returns the figure to a fresh state, including the pick and the stored area; View,
            // ID and TransParent are kept.
            Points.Clear();
            Completed = false;
            IsChangePosOfPoint = false;
            IndexOfPointToChange = -1;
            AreaValue = 0;
        }

        public void DeletteLastPoint()
        {
            if (Points.Count > 0)
            {
                Points.RemoveAt(Points.Count - 1);
                // Removing any point reopens the figure, so a completed shape goes back to
                // drawing.
                Completed = false;
                IsChangePosOfPoint = false;
                IndexOfPointToChange = -1;
            }
        }

        public void DeletteRangeOfPoints(int index, int count)
        {
            // Removes points only when the whole range exists. With 4 points, (1, 3) needs Count >
            // 3 and leaves only the anchor at index 0; otherwise nothing changes.
            if (Points.Count > (index + count - 1))
            {
                Points.RemoveRange(index, count);
                Completed = false;
                IsChangePosOfPoint = false;
                IndexOfPointToChange = -1;
            }
        }

        // Picks the first point within Threshold on both axes.
        public bool IsMouseNearOfPoint(Point P, int Threshold)
        {
            // Cleared first so a miss leaves no stale pick. The inequality is strict: with
            // Threshold 5, a point 4 pixels off on both axes matches and one 5 pixels off does
            // not. Threshold 0 never matches, and the lowest index wins when points overlap.
            IndexOfPointToChange = -1;
            for (int a = 0; a < Points.Count; a++)
            {
                if (Math.Abs(P.X - Points[a].X) < Threshold && Math.Abs(P.Y - Points[a].Y) < Threshold)
                {
                    IndexOfPointToChange = a;
                    return true;
                }
            }
            return false;
        }

        public bool IsMouseNearOfPointFromZoom(Point P, int Threshold, double[,] TMatrix_ZoomToOrig)
        {
            return IsMouseNearOfPoint(Utils.TransformPoint_ZoomToOrig(P, TMatrix_ZoomToOrig), Threshold);
        }

        // Pixel area of a polygon (shoelace formula).
        public double CalculateGreenArea(List<Point> TPoints)
        {
            double sum = 0;
            for (int i = 0; i < TPoints.Count; i++)
            {
                Point a = TPoints[i], b = TPoints[(i + 1) % TPoints.Count];
                // Casting to double before multiplying keeps large coordinates from overflowing
                // int; the modulo joins the last point to the first.
                sum += (double)a.X * b.Y - (double)b.X * a.Y;
            }
            // Example: (0,0),(4,0),(4,3),(0,3) gives terms 0, 12, 12, 0, so 24 / 2 = 12. Abs makes
            // the winding direction irrelevant, and fewer than three points give 0.
            return Math.Abs(sum) / 2.0;
        }

        public double CalculateGreenArea(double[,] TMatrix_OrigToPersp, int MinX, int MinY)
        {
            return CalculateGreenArea(Utils.TransformPointListWithMatrix_Min(Points, TMatrix_OrigToPersp, MinX, MinY));
        }

        // Points in the perspective picture, scaled down when that picture was too big.
        public List<Point> TransformPoints(double[,] TMatrix_OrigToPersp, int MinX, int MinY, bool IsBigPersp, double[,] TMatrix_BigToSmallPersp)
        {
            // Points are mapped with the matrix and the MinX, MinY offset first; the second matrix
            // is applied only when IsBigPersp is set.
            List<Point> TPoints = Utils.TransformPointListWithMatrix_Min(Points, TMatrix_OrigToPersp, MinX, MinY);
            if (IsBigPersp)
                TPoints = Utils.TransformPointListWithMatrix(TPoints, TMatrix_BigToSmallPersp);
            return TPoints;
        }
    }
}
