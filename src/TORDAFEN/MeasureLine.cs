/*
 * Holds a measurement line drawn as points on an image, together with its colour, its computed
 * distances and a live cursor point shown while the line is still being drawn. Mouse positions on
 * a zoomed view are mapped back to original image coordinates and can be snapped by
 * alignLineEndPoint against an anchor point chosen by setPrevPoint. The result is either kept as
 * CursorPoint or passed to ChangePoint. Painting and distance calculation do nothing here and are
 * overridden by subclasses, which also fill DistanceList.
 */
using System;
using System.Collections.Generic;

namespace TORDAFEN
{
    public class MeasureLine : MeasureFigure
    {
        public System.Drawing.Color LineColor;        
        public System.Drawing.Point CursorPoint = System.Drawing.Point.Empty;
        /// <summary>
        /// Filled by the subclasses' distance calculations; GetLastDistance reads its final entry.
        /// </summary>
        public List<double> DistanceList = new List<double>();
        public int PartsId { get; set; }
        public String LineName;
        private Boolean _IsDisplay;

        public Boolean isDisplay
        {
            get { return _IsDisplay; }
            set { _IsDisplay = value; }
        }

        /// <summary>
        /// Empty means no pitch correction. Subclasses split it on spaces and let the first token
        /// choose between sine and cosine handling of RoofAngle.
        /// </summary>
        public string PitchOfRoof ="";

        public double RoofAngle;

        public MeasureLine()
        {
            LineColor = System.Drawing.Color.Orange;
        }

        public MeasureLine(System.Drawing.Color LC)
        {
            LineColor = LC;
        }

        /// <summary>
        /// LineColor is declared in this class, so the copy takes no colour from l and is set to
        /// orange.
        /// </summary>
        public MeasureLine(MeasureLine l)
            : base(l)
        {
            LineColor = System.Drawing.Color.Orange;
        }

        public MeasureLine(System.Drawing.Color LC, MeasureLine l)
            : base(l)
        {
            LineColor = LC;
        }

        /// <summary>
        /// Throws when DistanceList is empty. After a subclass calculation, the last entry is the
        /// total of all segments.
        /// </summary>
        public double GetLastDistance()
        {
            return DistanceList[DistanceList.Count - 1];
        }

        /// <summary>
        /// Point.Empty is the "no cursor" value that the painters test for, so a completed or empty
        /// line never shows a rubber band.
        /// </summary>
        public void ChangeCursorPoint(int px, int py)
        {
            if ((!Completed) && (Points.Count > 0))
            {
                CursorPoint = new System.Drawing.Point(px, py);
            }
            else
            {
                CursorPoint = System.Drawing.Point.Empty;
            }
        }
        public void ChangeCursorPointFromZoom(int px, int py, double[,] TMatrix_ZoomToOrig)
        {
            System.Drawing.Point TrP = Utils.TransformPoint_ZoomToOrig(new System.Drawing.Point(px, py), TMatrix_ZoomToOrig);
            ChangeCursorPoint(TrP.X, TrP.Y);
        }
        /// <summary>
        /// The alignment anchor is the last point. While a point is being moved
        /// (IndexOfPointToChange is not -1), the anchor is the index that setPrevPoint chooses.
        /// </summary>
        public void ChangeCursorPointFromZoomWithAlign(int px, int py, double[,] TMatrix_ZoomToOrig)
        {
            System.Drawing.Point TrP = Utils.TransformPoint_ZoomToOrig(new System.Drawing.Point(px, py), TMatrix_ZoomToOrig);
            if (Points.Count > 0)
            {
                int lastIndex = Points.Count - 1;
                if (IndexOfPointToChange != -1)
                {
                    setPrevPoint(ref lastIndex);
                }
                // Point.X and Point.Y are properties and cannot be passed by ref, so the snapped
                // coordinates go through locals and are copied back.
                int TrX = TrP.X;
                int TrY = TrP.Y;
                alignLineEndPoint.calcAlignedPoint(Points[lastIndex], TrP, ref TrX, ref TrY);
                TrP.X = TrX;
                TrP.Y = TrY;
            }
            ChangeCursorPoint(TrP.X, TrP.Y);
        }

        public override void ChangePointFromZoomWithAlign(int px, int py, double[,] TMatrix_ZoomToOrig)
        {
            System.Drawing.Point TrP = Utils.TransformPoint_ZoomToOrig(new System.Drawing.Point(px, py), TMatrix_ZoomToOrig);
            if (Points.Count > 0)
            {
                int lastIndex = Points.Count - 1;
                if (IndexOfPointToChange !=  -1)
                {
                    setPrevPoint(ref lastIndex);
                }
                int TrX = TrP.X;
                int TrY = TrP.Y;
                alignLineEndPoint.calcAlignedPoint(Points[lastIndex], TrP, ref TrX, ref TrY);
                TrP.X = TrX;
                TrP.Y = TrY;
            }
            ChangePoint(TrP.X, TrP.Y);
        }

        /// <summary>
        /// A completed line is first reopened and its cursor restored at the mouse position. Only
        /// later calls remove points, one per call, and an empty open line is left unchanged.
        /// </summary>
        public override void Undo(int X, int Y, double[,] TMatrix_ZoomToOrig)
        {
            if (Completed)
            {
                Completed = false;
                ChangeCursorPointFromZoom(X, Y, TMatrix_ZoomToOrig);
            }
            else if (Points.Count > 0)
            {
                DeletteLastPoint();
            }
        }
        public void ZoomPaintInView(System.Drawing.Graphics g, double[,] TMatrix_OrigToZoom, ViewType v)
        {
            if (View == v)
            {
                ZoomPaint(g, TMatrix_OrigToZoom);
            }
        }

        /// <summary>
        /// Leaving prevIndex untouched keeps the last point as the alignment anchor.
        /// </summary>
        public virtual void setPrevPoint(ref int prevIndex) { }
        public virtual void Paint(System.Drawing.Graphics g) { }
        public virtual void Paint(System.Drawing.Graphics g, ViewType v) { }
        public virtual void TransfPaint(System.Drawing.Graphics g, double[,] TMatrix_OrigToPersp, int MinX, int MinY, bool IsBigPersp, double[,] TMatrix_BigToSmallPersp) { }
        public virtual void ZoomPaint(System.Drawing.Graphics g, double[,] TMatrix_OrigToZoom) { }

        public virtual void CalculateDistance(MeasureObject FObject, double[,] PerspMatrix, int MinX, int MinY) { }
        public virtual void CalculateDistanceWoPerspectiveCorrection(MeasureObject FO) { }

    }
}
