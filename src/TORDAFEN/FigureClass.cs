/*
 * Models a polygon figure that is built one point at a time, with an optional matrix that maps
 * zoomed view coordinates back to stored coordinates before a point is added or moved. Complete
 * marks the figure finished, clears the cursor preview and computes the bounding box. Several
 * methods read that box: CheckOverlapping, Size, GetLeftRightTopBottomRectInArray and
 * PaintMiddleCross. Editing an existing vertex takes two calls. IsMouseNearOfPoint (or its zoom
 * form) first stores the hit index in IndexOfPointToChange, and ChangePoint then moves that
 * vertex. Deletions clear both the completion flag and the selection. The drawing and
 * pixel-editing methods are empty virtual hooks that derived figure types can fill in.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace TORDAFEN
{
    public class FigureClass
    {
        /***** ATTRIBUTES *****/
        public List<Point> Points = new List<Point>();
        public Color DefaultColor;
        /// <summary>
        /// Live preview position for the next point. It is set only while the figure is unfinished
        /// and has at least one point, and is Point.Empty otherwise.
        /// </summary>
        public Point CursorPoint = Point.Empty;

        /// <summary>
        /// True once Complete has run. Every deletion sets it back to false, and Undo checks it to
        /// decide between clearing everything and removing only the last point.
        /// </summary>
        private bool _Completed;
        public bool Completed
        {
            get { return _Completed; }
            set { _Completed = value; }
        }

        /// <summary>
        /// The four bounds are derived from Points only by CalculateLimitedPoints. AddPoint,
        /// AddPointList and the single-point or range deletes leave them unchanged, so they can be
        /// stale until Complete or ChangePoint runs.
        /// </summary>
        private int _TopY;
        public int TopY
        {
            get { return _TopY; }
            set { _TopY = value; }
        }

        private int _BottomY;
        public int BottomY
        {
            get { return _BottomY; }
            set { _BottomY = value; }
        }

        private int _LeftX;
        public int LeftX
        {
            get { return _LeftX; }
            set { _LeftX = value; }
        }

        private int _RightX;
        public int RightX
        {
            get { return _RightX; }
            set { _RightX = value; }
        }

        private bool _IsChangePosOfPoint;
        public bool IsChangePosOfPoint
        {
            get { return _IsChangePosOfPoint; }
            set { _IsChangePosOfPoint = value; }
        }

        /// <summary>
        /// Index of the vertex that ChangePoint will move, with -1 meaning no selection.
        /// IsMouseNearOfPoint sets it, and every deletion resets it.
        /// </summary>
        private int _IndexOfPointToChange;
        public int IndexOfPointToChange
        {
            get { return _IndexOfPointToChange; }
            set { _IndexOfPointToChange = value; }
        }

        private bool _ActivePainting;
        public bool ActivePainting
        {
            get { return _ActivePainting; }
            set { _ActivePainting = value; }
        }

        private int _DefaultPenWidth;
        public int DefaultPenWidth
        {
            get { return _DefaultPenWidth; }
            set { _DefaultPenWidth = value; }
        }

        /***** METHODS *****/
        #region /***** CONTRUCTOR *****/
        // CONTRUCTOR
        public FigureClass(Color DC, int PW)
        {
            Completed = false;
            IsChangePosOfPoint = false;
            // Starts with no vertex selected, so ChangePoint does nothing until a hit test
            // succeeds.
            IndexOfPointToChange = -1;
            DefaultColor = DC;
            ActivePainting = true;
            DefaultPenWidth = PW;
        }

        public FigureClass(FigureClass F)
        {
            // A null source leaves every field at its default, so IndexOfPointToChange is 0 here
            // rather than -1, and the figure has no points.
            if (F != null)
            {
                this.Completed = F.Completed;
                this.LeftX = F.LeftX;
                this.RightX = F.RightX;
                this.TopY = F.TopY;
                this.BottomY = F.BottomY;
                this.IsChangePosOfPoint = F.IsChangePosOfPoint;
                this.IndexOfPointToChange = F.IndexOfPointToChange;
                this.DefaultColor = F.DefaultColor;
                this.ActivePainting = F.ActivePainting;
                this.DefaultPenWidth = F.DefaultPenWidth;
                this.CursorPoint = F.CursorPoint;
                // Each point is rebuilt into this instance's own list, so later edits to either
                // figure do not affect the other's point list.
                for (int a = 0; a < F.Points.Count; a++)
                {
                    this.Points.Add(new Point(F.Points[a].X, F.Points[a].Y));
                }
            }
        }

        /// <summary>
        /// Copies the state of F but only points IIndex through FIndex inclusive. For example, 1
        /// and 3 copy three points. F must be non-null and both indices must lie within F.Points.
        /// </summary>
        public FigureClass(FigureClass F, int IIndex, int FIndex)
        {
            this.Completed = F.Completed;
            this.LeftX = F.LeftX;
            this.RightX = F.RightX;
            this.TopY = F.TopY;
            this.BottomY = F.BottomY;
            this.IsChangePosOfPoint = F.IsChangePosOfPoint;
            this.IndexOfPointToChange = F.IndexOfPointToChange;
            this.DefaultColor = F.DefaultColor;
            this.ActivePainting = F.ActivePainting;
            this.DefaultPenWidth = F.DefaultPenWidth;
            this.CursorPoint = F.CursorPoint;
            for (int a = IIndex; a <= FIndex; a++)
            {
                // Goes through the virtual AddPoint, so a derived type's override runs for each
                // copied point.
                this.AddPoint(F.Points[a].X, F.Points[a].Y);
            }
        }
        #endregion
        #region /***** OTHER METHODS *****/
        /// <summary>
        /// Tests every integer pixel of this figure's bounding box, inclusive on both ends, against
        /// both polygons and stops at the first pixel inside both. A box from 0 to 10 by 0 to 5
        /// means up to 66 checks. The result depends on the bounds being current.
        /// </summary>
        public bool CheckOverlapping(FigureClass F)
        {
            for (int x = this.LeftX; x <= this.RightX; x++)
            {
                for (int y = this.TopY; y <= this.BottomY; y++)
                {
                    if (this.IsPointInsideFigure(new Point(x, y)) && F.IsPointInsideFigure(new Point(x, y)))
                        return true;
                }
            }
            return false;
        }

        public Size Size()
        {
            // Width and height are plain differences, so a box from 0 to 10 reports 10, while
            // CheckOverlapping scans 11 columns for the same box.
            return new Size(this.RightX - this.LeftX, this.BottomY - this.TopY);
        }

        /// <summary>
        /// Returns translated copies so that (Left, Top) becomes the origin; Points is left
        /// untouched. For example, point (15,20) with Left 10 and Top 5 becomes (5,15).
        /// </summary>
        public List<Point> GetModifiedPoints_MinusLeftTop(int Left, int Top)
        {
            List<Point> LP = new List<Point>();
            for (int a = 0; a < this.Points.Count; a++)
                LP.Add(new Point(this.Points[a].X - Left, this.Points[a].Y - Top));
            return LP;
        }

        /// <summary>
        /// Writes the point count first, then each point as "X,Y", with Div after every item
        /// including the last. Two points (1,2) and (3,4) with ";" give "2;1,2;3,4;".
        /// </summary>
        public string GetToString(string Div)
        {
            string Str = "";
            Str = this.Points.Count.ToString() + Div;
            for (int a = 0; a < this.Points.Count; a++)
                Str += this.Points[a].X.ToString() + "," + this.Points[a].Y.ToString() + Div;
            return Str;
        }

        public void ChangeDefaultColor(Color NewColor)
        {
            this.DefaultColor = NewColor;
        }

        /// <summary>
        /// Virtual, so a derived figure can replace the polygon test. CheckOverlapping calls it on
        /// both figures.
        /// </summary>
        public virtual bool IsPointInsideFigure(Point P)
        {
            return Utils.PointInPoly(this.Points, P.X, P.Y);
        }

        /// <summary>
        /// The result always has four rows. Rows past Points.Count stay zero, and a figure with
        /// more than four points would index past the last row.
        /// </summary>
        public double[,] GetPointsInArray()
        {
            double[,] TMatrix = new double[4, 2];
            for (int a = 0; a < this.Points.Count; a++)
            {
                TMatrix[a, 0] = this.Points[a].X;
                TMatrix[a, 1] = this.Points[a].Y;
            }
            return TMatrix;
        }

        public double[,] GetLeftRightTopBottomRectInArray()
        {
            // Corners are stored in the order top-left, top-right, bottom-right, bottom-left,
            // using the stored bounds rather than recomputing them.
            double[,] TMatrix = new double[4, 2];
            TMatrix[0, 0] = this.LeftX;
            TMatrix[0, 1] = this.TopY;

            TMatrix[1, 0] = this.RightX;
            TMatrix[1, 1] = this.TopY;

            TMatrix[2, 0] = this.RightX;
            TMatrix[2, 1] = this.BottomY;

            TMatrix[3, 0] = this.LeftX;
            TMatrix[3, 1] = this.BottomY;
            return TMatrix;
        }

        public void Complete()
        {
            Completed = true;
            CursorPoint = Point.Empty;
            // Bounds are computed here, after the last point is added, so any code that reads them
            // relies on Complete having run.
            CalculateLimitedPoints();
        }

        public virtual void AddPoint(int px, int py)
        {
            this.Points.Add(new Point(px, py));
        }

        public virtual  void AddPointFromZoom(int px, int py, double[,] TMatrix_ZoomToOrigPoints)
        {
            // The click is mapped through the supplied matrix first, then passed to the virtual
            // AddPoint so overrides still apply.
            Point P = Utils.TransformPointWithMatrix(new Point(px, py), TMatrix_ZoomToOrigPoints);
            this.AddPoint(P.X, P.Y);
        }

        /// <summary>
        /// Adds to the list directly instead of calling AddPoint, so derived overrides are bypassed
        /// and the bounds are not updated.
        /// </summary>
        public void AddPointList(List<Point> PointList)
        {
            for (int a = 0; a < PointList.Count; a++)
                this.Points.Add(new Point(PointList[a].X, PointList[a].Y));
        }

        public virtual void DelettePoint(int index)
        {
            // Only the upper end is checked. A negative index reaches RemoveAt and throws
            // ArgumentOutOfRangeException.
            if (this.Points.Count > index)
            {
                this.Points.RemoveAt(index);
                this.Completed = false;
                this.IsChangePosOfPoint = false;
                this.IndexOfPointToChange = -1;
            }
        }

        /// <summary>
        /// Does nothing on an empty figure. Otherwise it reopens the figure, because it sets
        /// Completed back to false.
        /// </summary>
        public virtual void DeletteLastPoint()
        {
            if (this.Points.Count > 0)
            {
                this.Points.RemoveAt(Points.Count - 1);
                this.Completed = false;
                this.IsChangePosOfPoint = false;
                this.IndexOfPointToChange = -1;
            }
        }

        public virtual void DeletteRangeOfPoints(int index, int count)
        {
            // The last removed index, index + count - 1, must be below Count. With 5 points, index
            // 3 and count 2 pass (4 < 5) and remove the last two points. When the check fails,
            // nothing happens.
            if (this.Points.Count > (index + count - 1))
            {
                this.Points.RemoveRange(index, count);
                this.Completed = false;
                this.IsChangePosOfPoint = false;
                this.IndexOfPointToChange = -1;
            }
        }

        public virtual void DeletteAll()
        {
            // Resets points, flags, bounds and selection. DefaultColor, DefaultPenWidth and
            // CursorPoint keep their values.
            this.Points.Clear();
            this.Completed = false;
            this.IsChangePosOfPoint = false;
            this.TopY = 0;
            this.BottomY = 0;
            this.LeftX = 0;
            this.RightX = 0;
            this.IndexOfPointToChange = -1;
            this.ActivePainting = true;
        }

        /// <summary>
        /// Seeds all four bounds from the first point and then widens them. Points (5,2) and (1,8)
        /// give LeftX 1, RightX 5, TopY 2 and BottomY 8. An empty list leaves the previous bounds
        /// as they were.
        /// </summary>
        public void CalculateLimitedPoints()
        {
            if (this.Points.Count > 0)
            {
                this.TopY = this.Points[0].Y;
                this.BottomY = this.Points[0].Y;
                this.LeftX = this.Points[0].X;
                this.RightX = this.Points[0].X;
                for (int a = 1; a < this.Points.Count; a++)
                {
                    if (this.TopY > this.Points[a].Y)
                        this.TopY = this.Points[a].Y;
                    if (this.BottomY < this.Points[a].Y)
                        this.BottomY = this.Points[a].Y;
                    if (this.LeftX > this.Points[a].X)
                        this.LeftX = this.Points[a].X;
                    if (this.RightX < this.Points[a].X)
                        this.RightX = this.Points[a].X;
                }
            }
        }

        /// <summary>
        /// Moves the vertex chosen by the last successful IsMouseNearOfPoint and recomputes the
        /// bounds. With no selection (-1) the call does nothing.
        /// </summary>
        public virtual void ChangePoint(int px, int py)
        {
            if (IndexOfPointToChange != -1)
            {
                this.Points[this.IndexOfPointToChange] = new Point(px, py);
                CalculateLimitedPoints();
            }
        }

        public virtual void ChangePoint_FromZoom(int px, int py, double[,] TMatrix_ZoomToOrigPoints)
        {
            // The transform runs before the selection check, so it happens even when nothing is
            // selected.
            Point P = Utils.TransformPointWithMatrix(new Point(px, py), TMatrix_ZoomToOrigPoints);
            if (IndexOfPointToChange != -1)
            {
                this.Points[this.IndexOfPointToChange] = new Point(P.X, P.Y);
                CalculateLimitedPoints();
            }
        }

        /// <summary>
        /// Clears the previous selection, then picks the first vertex in list order that lies
        /// strictly within Threshold on both axes, which is a square test rather than a circle.
        /// With Threshold 5 and P (10,10), vertex (14,6) hits, but (15,10) misses because a
        /// difference of 5 is not less than 5.
        /// </summary>
        public bool IsMouseNearOfPoint(Point P, int Threshold)
        {
            this.IndexOfPointToChange = -1;
            bool b = false;
            for (int a = 0; !b && a < this.Points.Count; a++)
            {
                if (Math.Abs(P.X - this.Points[a].X) < Threshold)
                {
                    if (Math.Abs(P.Y - this.Points[a].Y) < Threshold)
                    {
                        b = true;
                        this.IndexOfPointToChange = a;
                    }
                }
            }
            return b;
        }

        public bool IsMouseNearOfPoint_FromZoom(Point P, int Threshold, double[,] TMatrix_ZoomToOrigPoints)
        {
            this.IndexOfPointToChange = -1;
            // Only the mouse point is transformed, so Threshold is measured in stored-point units,
            // not zoomed pixels.
            P = Utils.TransformPointWithMatrix(P, TMatrix_ZoomToOrigPoints);
            bool b = false;
            for (int a = 0; !b && a < this.Points.Count; a++)
            {
                if (Math.Abs(P.X - this.Points[a].X) < Threshold)
                {
                    if (Math.Abs(P.Y - this.Points[a].Y) < Threshold)
                    {
                        b = true;
                        this.IndexOfPointToChange = a;
                    }
                }
            }
            return b;
        }

        public void Undo()
        {
            // A finished figure is cleared entirely. An unfinished one loses only its most recent
            // point.
            if (this.Completed == true)
            {
                DeletteAll();
            }
            else
            {
                if (Points.Count > 0)
                    DeletteLastPoint();
            }
        }

        public void ChangeCursorPoint(int px, int py)
        {
            // The preview is tracked only while drawing is in progress with at least one point
            // already placed, so a completed or empty figure always reports Point.Empty.
            if (!this.Completed && Points.Count > 0)
                this.CursorPoint = new Point(px, py);
            else
                this.CursorPoint = Point.Empty;
        }

        public void ChangeCursorPoint_FromZoom(int px, int py, double[,] TMatrix_ZoomToOrigPoints)
        {
            Point P = Utils.TransformPointWithMatrix(new Point(px, py), TMatrix_ZoomToOrigPoints);
            if (!this.Completed && Points.Count > 0)
                this.CursorPoint = new Point(P.X, P.Y);
            else
                this.CursorPoint = Point.Empty;
        }

        // VIRTUAL METHODS
        public virtual void ChangeColorToErase(Color C, ref Bitmap BPicture, ref int PCount)
        {

        }

        /// <summary>
        /// The base implementations of these erase, replace, picture, colour and painting hooks are
        /// empty, so calling them on a plain FigureClass changes nothing, and the ref bitmaps and
        /// counters come back as passed.
        /// </summary>
        public virtual void ChangeColorToErase(List<Point> TPoints, Color C, ref Bitmap BPicture, ref int PCount)
        {

        }

        public virtual void UpdatePointsFromErase(Bitmap IPicture, ref Bitmap APicture)
        {
        }

        public virtual void ReplacePoints(Point P, ref Bitmap Picture)
        {

        }

        public virtual void ReplacePoints(Bitmap Picture1, ref Bitmap Picture2)
        {
        }

        public virtual void ReplacePoints(Point P, Bitmap Picture1, ref Bitmap Picture2)
        {
        }

        public virtual void ReplacePoints(Point RefPoint, int RefState, Point InitPoint, Bitmap Picture1, ref Bitmap Picture2)
        {
        }

        public virtual void ReplacePoints(Point RefPoint, int RefState, Point InitPoint, Bitmap Picture1, ref Bitmap Picture2, int Blur)
        {
        }

        public virtual void ReplaceBurredPoints(Point RefPoint, int RefState, Point InitPoint, Bitmap Picture1, ref Bitmap Picture2, int Blur)
        {
        }

        public virtual void ReplaceGradientPoints(Point RefPoint, int RefState, Point InitPoint, Bitmap Picture1, ref Bitmap Picture2, int Blur)
        {
        }

        public virtual void ReplacePoints_FromZoom(Point P, ref Bitmap Picture, double[,] TMatrix_OrigToZoomPoints)
        {

        }

        public virtual void CreatePictureFromFigure(Bitmap Picture, int Left, int Top, ref Bitmap CPicture)
        {
        }

        public virtual void CreatePictureFromFigure_FromZoom(Bitmap Picture, int Left, int Top, ref Bitmap CPicture, double[,] TMatrix_OrigToZoomPoints)
        {
        }

        public virtual void ChangeBrightnessAndContrast(double LInc, double CInc, Bitmap PrePicture, ref Bitmap ActualPicture)
        {
        }

        public virtual void GetSumRGBandPixelCount(Bitmap Picture, ref int R, ref int G, ref int B, ref int PCount)
        {
        }

        /// <summary>
        /// The Paint variants draw nothing here; output for a figure comes only from a derived
        /// type's override.
        /// </summary>
        public virtual void Paint(Graphics g)
        {
        }

        public virtual void Paint(int PenWidth, Graphics g, Color C, bool IsEllipsePointDraw)
        {
        }

        public virtual void PaintExtended(Graphics g, PictureBoxExtended pb)
        {
        }

        public virtual void PaintExtended(int PenWidth, Graphics g, PictureBoxExtended pb, Color C, bool IsEllipsePointDraw)
        {
        }

        public virtual void PaintZoom(Graphics g, double[,] TMatrix_OrigToZoomPoints, double ZoomInc)
        {
        }

        public virtual void PaintZoom(int PenWidth, Graphics g, Color C, bool IsEllipsePointDraw, double[,] TMatrix_OrigToZoomPoints, double ZoomInc)
        {
        }

        /// <summary>
        /// Centre is the rounded middle of the bounding box, so it relies on the bounds being
        /// current; Convert.ToInt32 rounds halves to even, so 10.5 gives 10. Odd cross sizes lose a
        /// pixel, e.g. height 9 draws 4 each way.
        /// </summary>
        public void PaintMiddleCross(int PenWidth, Graphics g, Color C, Size CrossSize)
        {
            Pen P = new Pen(C, PenWidth);
            
            // Halving in double keeps the half pixel until Convert.ToInt32 rounds it. For example,
            // LeftX 0 and RightX 21 give l 10.5 and a centre X of 10.
            double l = (this.RightX - this.LeftX) / 2.0;
            double h = (this.BottomY - this.TopY) / 2.0;

            Point CenterPoint = new Point(Convert.ToInt32(this.LeftX + l), Convert.ToInt32(this.TopY + h));
            g.DrawLine(P, CenterPoint.X, CenterPoint.Y - CrossSize.Height / 2, CenterPoint.X, CenterPoint.Y + CrossSize.Height / 2);
            g.DrawLine(P, CenterPoint.X - CrossSize.Width / 2, CenterPoint.Y, CenterPoint.X + CrossSize.Width / 2, CenterPoint.Y);
            // A new pen is created on each call and released after both strokes.
            P.Dispose();
        }
        #endregion
    }
}
