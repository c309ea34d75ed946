/*
 * Holds a coloured, outlined area with roof and parts data, tests points and other figures against
 * its outline by point-in-polygon, scales its on-screen green area to a real area, and draws it.
 * MeasureAreaPolygon is built vertex by vertex and shows a dashed segment to a pending cursor
 * point. MeasureAreaRectangle keeps exactly four corners in ring order, with corners 0 and 2
 * opposite, and moves neighbouring corners together so the shape stays axis-aligned. The FromZoom
 * methods turn a screen position into original image coordinates with TMatrix_ZoomToOrig before
 * calling the plain method, so stored Points stay in original coordinates. Drawing goes the other
 * way, through TMatrix_OrigToZoom or the perspective matrices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

namespace TORDAFEN
{
    /// <summary>
    /// Area figure drawn over an image: the outline points come from MeasureFigure, and this class
    /// adds colour, naming and roof data, overlap tests and real-area scaling.
    /// </summary>
    public class MeasureArea : MeasureFigure
    {
        /// <summary>
        /// Used for every pen, and, with TransParent as alpha, for the fill brush of completed
        /// shapes.
        /// </summary>
        public Color AreaColor;
        public string AreaName;
        public double RoofAngle;
        public string PitchOfRoof;
        public int PartsId { get; set; }

        /// <summary>
        /// Backing field for isDisplay; the property only reads and writes it and has no side
        /// effects.
        /// </summary>
        private bool _IsDisplay;
        public bool isDisplay
        {
            get{
                return _IsDisplay;
            }
            set{
                _IsDisplay = value;
            }
        }

        //constructor
        public MeasureArea(Color AC)
        {
            // Strings start empty rather than null; RoofAngle, PartsId and isDisplay keep their
            // defaults of 0, 0 and false.
            this.AreaColor = AC;
            this.AreaName = "";
            this.PitchOfRoof = "";
        }

        //constructor
        public MeasureArea(MeasureArea a)
            : base(a)
        {
            // base(a) has already run by this point, so these assignments and the new Points list
            // come after the base copy.
            this.AreaColor = a.AreaColor;
            this.AreaName = a.AreaName;
            this.PitchOfRoof = a.PitchOfRoof;
            this.RoofAngle = a.RoofAngle;
            this.PartsId = a.PartsId;
            this.isDisplay = a.isDisplay;
            // The copy gets its own Points list, so editing one leaves the other as it was.
            this.Points = new List<Point>(a.Points);
        }


        //проверка перекрытия 
        public bool CheckOverlapping(MeasureArea F)
        {
            // Visits every integer pixel of this area's bounding box, bounds inclusive, and stops
            // at the first pixel inside both outlines. A 100 by 50 box means up to 101 × 51 = 5151
            // pixel pairs tested. Scanning only this box is enough, since a shared pixel must lie
            // inside this area. If LeftX > RightX the loop never runs and the result is false.
            int Px, Py;

            for (Px = LeftX; Px <= RightX; Px++)
                for (Py = TopY; Py <= BottomY; Py++)
                {
                    if (IsPointInsideArea(Px, Py) && F.IsPointInsideArea(Px, Py))
                        return true;
                }
            return false;
        }

        //получить число перекрытых точек
        public int GetCountOfOverlappedPoints(MeasureArea F)
        {
            // Same scan as CheckOverlapping, but without stopping early: C counts every pixel
            // inside both outlines, which gives the shared area in whole pixels.
            int C = 0, Px, Py;

            for (Px = LeftX; Px <= RightX; Px++)
                for (Py = TopY; Py <= BottomY; Py++)
                {
                    if (IsPointInsideArea(Px, Py) && F.IsPointInsideArea(Px, Py))
                        C++;
                }
            return C;
        }

        //проверка принадлежности точки фигуре
        public bool IsPointInsideArea(int Px, int Py)
        {
            // Px and Py must be in original image coordinates, the same space as Points; screen
            // positions go through IsPointInsideAreaFromZoom.
            return Utils.PointInPoly(Points, Px, Py);
        }

        //проверка принадлежности точки фигуре с масштабом
        public bool IsPointInsideAreaFromZoom(int Px, int Py, double[,] TMatrix_ZoomToOrig)
        {
            // Maps the screen position back to original coordinates before the test.
            Point P = Utils.TransformPoint_ZoomToOrig(new Point(Px, Py), TMatrix_ZoomToOrig);
            return IsPointInsideArea(P.X, P.Y);
        }

        //проверка принадлежности фигуры фигуре
        public bool IsFigInsideArea(int Px, int Py, MeasureArea Fig)
        {
            // Px, Py is the new cursor corner of Fig. For a rectangle, the three corners it would
            // create from its anchor Fig.Points[0] are tested, and the anchor itself is not.
            // Example: anchor (10,10), cursor (50,30) tests (50,10), (50,30), (10,30). Testing
            // stops at the first corner outside.
            bool Inside = true;

            if (Fig is MeasureAreaRectangle)
            {
                if (Fig != null && Fig.Points.Count > 0)
                {
                    if (Inside) Inside = Utils.PointInPoly(this.Points, Px, Fig.Points[0].Y);
                    if (Inside) Inside = Utils.PointInPoly(this.Points, Px, Py);
                    if (Inside) Inside = Utils.PointInPoly(this.Points, Fig.Points[0].X, Py);
                }
                else
                {
                    // A rectangle with no anchor yet is tested at the cursor point alone.
                    Inside = IsPointInsideArea(Px, Py);
                }
            }

            // A polygon only adds the cursor vertex, so only that one point is tested.
            if (Fig is MeasureAreaPolygon)
                Inside = Utils.PointInPoly(this.Points, Px, Py);

            // A Fig that is neither a rectangle nor a polygon leaves Inside at its initial true.
            return Inside;
        }

        //проверка принадлежности фигуры фигуре с масштабом
        public bool IsFigInsideAreaFromZoom(int Px, int Py, MeasureArea Fig, double[,] TMatrix_ZoomToOrig)
        {
            // Converts the screen position to original coordinates, then runs the corner tests.
            Point P = Utils.TransformPoint_ZoomToOrig(new Point(Px, Py), TMatrix_ZoomToOrig);
            return IsFigInsideArea(P.X, P.Y, Fig);
        }


        /// <summary>
        /// Scales by a reference object: AreaValue = |ObjectRealArea × this green area /
        /// ObjectGreenArea|. Example: a reference of 20 real units covering 400 green units, with
        /// this area at 100 green units, gives 20 × 100 / 400 = 5. Here the green area comes from
        /// the perspective matrix and the MinX, MinY offset. An area with no points gets 0 without
        /// computing anything. With ObjectGreenArea of 0, the double division gives infinity, or
        /// NaN when the green area is also 0, rather than throwing.
        /// </summary>
        public void CalculateRealArea(double ObjectRealArea, double ObjectGreenArea, double[,] TMatrix_OrigToPersp, int MinX, int MinY)
        {
            if (Points.Count > 0) {
                AreaValue = Math.Abs(ObjectRealArea * CalculateGreenArea(TMatrix_OrigToPersp, MinX, MinY) / ObjectGreenArea);
            }
            else
                AreaValue = 0;
        }

        //рассчитать действительную площадь
        public void CalculateRealArea(double ObjectRealArea, double ObjectGreenArea, List<Point> TAreaPoints)
        {
            // Same ratio as the matrix variant, but the green area is taken from TAreaPoints,
            // which are points already transformed by the caller.
            if (Points.Count > 0) {
                AreaValue = Math.Abs(ObjectRealArea * CalculateGreenArea(TAreaPoints) / ObjectGreenArea);
            }
            else
                AreaValue = 0;
        }

        //отрисовка
        public virtual void Paint(Graphics g)
        { }

        //отрисовка на текущем изображении
        public virtual void Paint(Graphics g, ViewType v)
        { }

        //отрисовка с учетом увеличения
        public virtual void ZoomPaint(Graphics g, double[,] TMatrix_OrigToZoom)
        { }

        //отрисовка с учетом увеличения на текущем изображении
        public void ZoomPaintInView(Graphics g, double[,] TMatrix_OrigToZoom, ViewType v)
        {
            // Draws only when the figure belongs to view v; the zoom drawing itself is whatever
            // the subclass's ZoomPaint does.
            if (View == v)
                ZoomPaint(g, TMatrix_OrigToZoom);
        }


        //отрисовка трансформированного полигона
        public void TransfPaint(Graphics g, double[,] TMatrix_OrigToPersp, int MinX, int MinY, bool IsBigPersp, double[,] TMatrix_BigToSmallPersp)
        {
            // Draws the outline in perspective space: each point is mapped through
            // TransformPoints, then drawn as vertex circles and connecting edges. There is no
            // fill, unlike the subclasses' Paint.
            List<Point> TPoints = TransformPoints(TMatrix_OrigToPersp, MinX, MinY, IsBigPersp, TMatrix_BigToSmallPersp);
            if (TPoints.Count > 0)
            {
                Pen pn = new Pen(this.AreaColor, 2);
                // A 4×4 ellipse box offset by 2 centres the vertex marker on the point.
                g.DrawEllipse(pn, TPoints[0].X - 2, TPoints[0].Y - 2, 4, 4);

                if (TPoints.Count > 1)
                {

                    {
                        int i;
                        for (i = 1; i < this.Points.Count; i++)
                        {
                            g.DrawEllipse(pn, TPoints[i].X - 2, TPoints[i].Y - 2, 4, 4);
                            g.DrawLine(pn, TPoints[i - 1].X, TPoints[i - 1].Y, TPoints[i].X, TPoints[i].Y);
                        }
                        // After the loop, i is one past the last drawn vertex; the closing edge
                        // back to vertex 0 appears only on completed figures.
                        if (this.Completed)
                            g.DrawLine(pn, TPoints[i - 1].X, TPoints[i - 1].Y, TPoints[0].X, TPoints[0].Y);
                    }
                }
                // The transformed list is temporary; it is cleared and the pen disposed once
                // drawing ends.
                TPoints.Clear();
                pn.Dispose();
            }
        }
    }

    //полигон
    public class MeasureAreaPolygon : MeasureArea
    {
        /// <summary>
        /// Pending next vertex in original coordinates. Point.Empty, which is (0,0), means there is
        /// none, so a cursor exactly at (0,0) is treated as absent.
        /// </summary>
        public Point CursorPoint = Point.Empty;

        //конструктор
        public MeasureAreaPolygon(Color AC) : base(AC) { }

        //конструктор
        public MeasureAreaPolygon(MeasureAreaPolygon p)
            : base(p)
        {}

        //изменить добавляемую точку
        public void ChangeCursorPoint(int px, int py)
        {
            // The cursor is kept only while the polygon is open and has a vertex to draw from;
            // otherwise it is reset, which hides the dashed segment in Paint.
            if (!Completed && Points.Count > 0)
                CursorPoint = new Point(px, py);
            else
                CursorPoint = Point.Empty;
        }

        //изменить добавляемую точку с учетом увеличения
        public void ChangeCursorPointFromZoom(int px, int py, double[,] TMatrix_ZoomToOrig)
        {
            // Converts the screen position to original coordinates before storing it.
            Point P = Utils.TransformPoint_ZoomToOrig(new Point(px, py), TMatrix_ZoomToOrig);
            ChangeCursorPoint(P.X, P.Y);
        }

        //изменить добавляемую точку с учетом увеличения с линией
        public void ChangeCursorPointFromZoomWithAlign(int px, int py, double[,] TMatrix_ZoomToOrig)
        {
            // Converts to original coordinates, then lets alignLineEndPoint.calcAlignedPoint
            // adjust the point relative to the last vertex. Temporary locals are needed because a
            // property such as P.X cannot be passed by ref. With no vertices, P is used unchanged.
            Point P = Utils.TransformPoint_ZoomToOrig(new Point(px, py), TMatrix_ZoomToOrig);

            if (Points.Count > 0)
            {
                int Tempx = P.X, Tempy = P.Y;
                alignLineEndPoint.calcAlignedPoint(Points[Points.Count - 1], P, ref Tempx, ref Tempy);
                P.X = Tempx;
                P.Y = Tempy;
            }

            ChangeCursorPoint(P.X, P.Y);
        }

        //отмена
        public override void Undo(int X, int Y, double[,] TMatrix_ZoomToOrig)
        {

            // The first undo on a completed polygon only reopens it and puts the cursor back under
            // the mouse, so the dashed segment shows again and no vertex is lost. Later undos
            // remove one vertex each. X and Y are used only when reopening.
            if (Completed)
            {
                Completed = false;
                ChangeCursorPointFromZoom(X, Y, TMatrix_ZoomToOrig);
                return;
            }

            if (Points.Count > 0)
                DeletteLastPoint();
        }

        //отрисовка
        public override void Paint(Graphics g)
        {
            // Draws vertex circles and edges, plus the closing edge and a fill only once
            // completed. The fill alpha is TransParent, which Color.FromArgb requires to be 0 to
            // 255.
            if (Points.Count > 0)
            {
                Pen pn = new Pen(this.AreaColor, 2);
                g.DrawEllipse(pn, Points[0].X - 2, Points[0].Y - 2, 4, 4);

                if (Points.Count > 1)
                {

                    {
                        int i;
                        for (i = 1; i < Points.Count; i++)
                        {
                            g.DrawEllipse(pn, Points[i].X - 2, Points[i].Y - 2, 4, 4);
                            g.DrawLine(pn, Points[i - 1].X, Points[i - 1].Y, Points[i].X, Points[i].Y);
                        }

                        if (Completed)
                        {
                            g.DrawLine(pn, Points[i - 1].X, Points[i - 1].Y, Points[0].X, Points[0].Y);

                            // drawing a color filter at the time of an area selection based on setting density
                            SolidBrush myBrush = new SolidBrush(Color.FromArgb(this.TransParent, this.AreaColor));
                            g.FillPolygon(myBrush, Points.ToArray());
                            myBrush.Dispose();
                        }
                    }
                }

                // The dashed segment from the last vertex to the cursor is drawn after the solid
                // edges, because it changes the pen's DashStyle.
                if (CursorPoint != Point.Empty)
                {
                    int i = Points.Count - 1;

                    pn.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                    g.DrawEllipse(pn, CursorPoint.X - 2, CursorPoint.Y - 2, 4, 4);
                    g.DrawLine(pn, Points[i].X, Points[i].Y, CursorPoint.X, CursorPoint.Y);
                }
                pn.Dispose();
            }
        }

        //отрисовка на текущем изображении
        public override void Paint(Graphics g, ViewType v)
        {
            // MeasureArea.Paint(g, v) is empty, so the base call draws nothing; drawing happens
            // only when the view matches.
            base.Paint(g, v);
            if (View == v)
                Paint(g);
        }

        //отрисовка с учетом увеличения
        public override void ZoomPaint(Graphics g, double[,] TMatrix_OrigToZoom)
        {
            // Same drawing as Paint, but on a zoomed copy of the points; the cursor is converted
            // on its own below.
            List<Point> TPoints = Utils.TransformPointList_OrigToZoom(Points, TMatrix_OrigToZoom);
            if (TPoints.Count > 0)
            {
                Pen pn = new Pen(this.AreaColor, 2);
                g.DrawEllipse(pn, TPoints[0].X - 2, TPoints[0].Y - 2, 4, 4);

                if (TPoints.Count > 1)
                {

                    {
                        int i;
                        for (i = 1; i < TPoints.Count; i++)
                        {
                            g.DrawEllipse(pn, TPoints[i].X - 2, TPoints[i].Y - 2, 4, 4);
                            g.DrawLine(pn, TPoints[i - 1].X, TPoints[i - 1].Y, TPoints[i].X, TPoints[i].Y);
                        }
                        if (Completed)
                        {
                            g.DrawLine(pn, TPoints[i - 1].X, TPoints[i - 1].Y, TPoints[0].X, TPoints[0].Y);

                            // drawing a color filter at the time of an area selection based on setting density
                            SolidBrush myBrush = new SolidBrush(Color.FromArgb(this.TransParent, this.AreaColor));
                            g.FillPolygon(myBrush, TPoints.ToArray());
                            myBrush.Dispose();
                        }
                    }
                }

                if (CursorPoint != Point.Empty)
                {
                    // Index of the last vertex, the start of the dashed segment.
                    int i = Points.Count - 1;

                    pn.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                    Point TP = Utils.TransformPoint_OrigToZoom(CursorPoint, TMatrix_OrigToZoom);
                    g.DrawEllipse(pn, TP.X - 2, TP.Y - 2, 4, 4);
                    g.DrawLine(pn, TPoints[i].X, TPoints[i].Y, TP.X, TP.Y);
                }
                pn.Dispose();
            }
        }
    }

    //прямоугольник
    public class MeasureAreaRectangle : MeasureArea
    {
        public bool IsPainting;

        //Конструктор
        public MeasureAreaRectangle(Color AC) : base(AC) { }

        //Конструктор
        public MeasureAreaRectangle(MeasureAreaRectangle r) : base(r) { }

        //Добавление точки
        public override void AddPoint(int px, int py)
        {
            // Corner order: 0 is the anchor, 1 = (px, y0), 2 = (px, py) opposite the anchor, 3 =
            // (x0, py). Example: anchor (10,10) then (50,30) gives (10,10), (50,10), (50,30),
            // (10,30). The first click stores the point four times, so a zero-size rectangle
            // exists and is complete at once.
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
			// Completed holds only while exactly four points are stored.
			this.Completed = Points.Count == 4;
        }

        //добавление точки с масштабом
        public override void AddPointFromZoom(int px, int py, double[,] TMatrix_ZoomToOrig)
        {
            // Converts the screen position to original coordinates before adding corners.
            Point P = Utils.TransformPoint_ZoomToOrig(new Point(px, py), TMatrix_ZoomToOrig);
            AddPoint(P.X, P.Y);
        }


        //добавление точки с масштабом и линией
        public override void AddPointFromZoomWithAlign(int px, int py, double[,] TMatrix_ZoomToOrig)
        {
            // Aligns against Points[2], the corner opposite the anchor. It exists whenever any
            // point does, because the first click stores four.
            Point P = Utils.TransformPoint_ZoomToOrig(new Point(px, py), TMatrix_ZoomToOrig);

            if (Points.Count > 0)
            {
                int Tempx = P.X, Tempy = P.Y;
                alignLineEndPoint.calcAlignedPoint(Points[2], P, ref Tempx, ref Tempy);
                P.X = Tempx;
                P.Y = Tempy;
            }
            AddPoint(P.X, P.Y);
        }

        //Добавление точки
        public override void AddPointInsideArea(int px, int py, MeasureArea FArea)
        {
            // The three new corners are added only if every one of them lies inside FArea;
            // otherwise nothing is added. The first click passes each of the four copies to
            // base.AddPointInsideArea, and if fewer than four end up stored, Completed is false.
            if (Points.Count > 0)
            {
                if (FArea.IsPointInsideArea(px, Points[0].Y))
                    if (FArea.IsPointInsideArea(px, py))
                        if (FArea.IsPointInsideArea(Points[0].X, py))
                        {
                            base.AddPoint(px, Points[0].Y);
                            base.AddPoint(px, py);
                            base.AddPoint(Points[0].X, py);
                        }
            }
            else
            {
                for (int i = 0; i < 4; i++)
                    base.AddPointInsideArea(px, py, FArea);
            }
			this.Completed = Points.Count == 4;
        }

        //добавление точки с масштабом
        public override void AddPointInsideAreaFromZoom(int px, int py, MeasureArea FArea, double[,] TMatrix_ZoomToOrig)
        {
            // Converts to original coordinates, then applies the inside-FArea corner checks.
            Point P = Utils.TransformPoint_ZoomToOrig(new Point(px, py), TMatrix_ZoomToOrig);
            AddPointInsideArea(P.X, P.Y, FArea);
        }

        //добавление точки с масштабом и линией
        public override void AddPointInsideAreaFromZoomWithAlign(int px, int py, MeasureArea FArea, double[,] TMatrix_ZoomToOrig)
        {
            // Aligns against the opposite corner Points[2], then adds under the FArea checks.
            Point P = Utils.TransformPoint_ZoomToOrig(new Point(px, py), TMatrix_ZoomToOrig);

            if (Points.Count > 0)
            {
                int Tempx = P.X, Tempy = P.Y;
                alignLineEndPoint.calcAlignedPoint(Points[2], P, ref Tempx, ref Tempy);
                P.X = Tempx;
                P.Y = Tempy;
            }
            AddPointInsideArea(P.X, P.Y, FArea);
        }


        //изменить точку
        public override void ChangePoint(int px, int py)
        {
            // Dragging one corner moves its two ring neighbours: the neighbour that shares its Y
            // takes the new py, and the one that shares its X takes the new px. Example: corners
            // (10,10), (50,10), (50,30), (10,30), dragging corner 0 to (5,8), set corner 1 to
            // (50,8) and corner 3 to (5,30). The dragged corner itself is left to
            // base.ChangePoint. Any other index changes no neighbour, but the base is still
            // called.
            switch (IndexOfPointToChange)
            {

                case 0:
                    {
                        Points[1] = new Point(Points[1].X, py);
                        Points[3] = new Point(px, Points[3].Y);
                        break;
                    }
                case 1:
                    {
                        Points[0] = new Point(Points[0].X, py);
                        Points[2] = new Point(px, Points[2].Y);
                        break;
                    }
                case 2:
                    {
                        Points[1] = new Point(px, Points[1].Y);
                        Points[3] = new Point(Points[3].X, py);
                        break;
                    }
                case 3:
                    {
                        Points[0] = new Point(px, Points[0].Y);
                        Points[2] = new Point(Points[2].X, py);
                        break;
                    }
            }

            base.ChangePoint(px, py);
        }

        //изменить точку
        public override void ChangePointFromZoom(int px, int py, double[,] TMatrix_ZoomToOrig)
        {
            // Converts the screen position to original coordinates before reshaping.
            Point P = Utils.TransformPoint_ZoomToOrig(new Point(px, py), TMatrix_ZoomToOrig);
            ChangePoint(P.X, P.Y);
        }

        //изменить точку с линией
        public override void ChangePointFromZoomWithAlign(int px, int py, double[,] TMatrix_ZoomToOrig)
        {
            // Aligns relative to the dragged corner's current position, so the snap is measured
            // from where that corner was.
            Point P = Utils.TransformPoint_ZoomToOrig(new Point(px, py), TMatrix_ZoomToOrig);

            if (Points.Count > 0)
            {
                int Tempx = P.X, Tempy = P.Y;

                alignLineEndPoint.calcAlignedPoint(Points[IndexOfPointToChange], P, ref Tempx, ref Tempy);
                P.X = Tempx;
                P.Y = Tempy;
            }

            ChangePoint(P.X, P.Y);
        }

        //изменить точку
        public override void ChangePointInsideArea(int px, int py, MeasureArea FArea)
        {
            // A corner moves only if it and both neighbours it reshapes would stay inside FArea;
            // otherwise nothing moves, so the shape stays a rectangle. The moved point itself is
            // applied by base.ChangePointInsideArea.
            bool Moved = false;
            // Each case tests the new positions of both neighbours and of the dragged point before
            // writing any of them, so a rejected move leaves all four corners untouched.
            switch (IndexOfPointToChange)
            {

                case 0:
                    {
                        if (FArea.IsPointInsideArea(Points[1].X, py))
                            if (FArea.IsPointInsideArea(px, Points[3].Y) && FArea.IsPointInsideArea(px, py))
                            {
                                Points[1] = new Point(Points[1].X, py);
                                Points[3] = new Point(px, Points[3].Y);
                                Moved = true;
                            }
                        break;
                    }
                case 1:
                    {
                        if (FArea.IsPointInsideArea(Points[0].X, py))
                            if (FArea.IsPointInsideArea(px, Points[2].Y) && FArea.IsPointInsideArea(px, py))
                            {
                                Points[0] = new Point(Points[0].X, py);
                                Points[2] = new Point(px, Points[2].Y);
                                Moved = true;
                            }
                        break;
                    }
                case 2:
                    {
                        if (FArea.IsPointInsideArea(px, Points[1].Y))
                            if (FArea.IsPointInsideArea(Points[3].X, py) && FArea.IsPointInsideArea(px, py))
                            {
                                Points[1] = new Point(px, Points[1].Y);
                                Points[3] = new Point(Points[3].X, py);
                                Moved = true;
                            }
                        break;
                    }
                case 3:
                    {
                        if (FArea.IsPointInsideArea(px, Points[0].Y))
                            if (FArea.IsPointInsideArea(Points[2].X, py) && FArea.IsPointInsideArea(px, py))
                            {
                                Points[0] = new Point(px, Points[0].Y);
                                Points[2] = new Point(Points[2].X, py);
                                Moved = true;
                            }
                        break;
                    }
            }

            // An IndexOfPointToChange outside 0 to 3 also leaves Moved false, so unlike
            // ChangePoint the base is not called.
            if (Moved)
                base.ChangePointInsideArea(px, py, FArea);
        }

        //изменить точку
        public override void ChangePointInsideAreaFromZoom(int px, int py, MeasureArea FArea, double[,] TMatrix_ZoomToOrig)
        {
            // Converts to original coordinates, then reshapes only within FArea.
            Point P = Utils.TransformPoint_ZoomToOrig(new Point(px, py), TMatrix_ZoomToOrig);
            ChangePointInsideArea(P.X, P.Y, FArea);
        }

        //изменить точку с линией
        public override void ChangePointInsideAreaFromZoomWithAlign(int px, int py, MeasureArea FArea, double[,] TMatrix_ZoomToOrig)
        {
            // Aligns relative to the dragged corner, then reshapes under the FArea checks.
            Point P = Utils.TransformPoint_ZoomToOrig(new Point(px, py), TMatrix_ZoomToOrig);

            if (Points.Count > 0)
            {
                int Tempx = P.X, Tempy = P.Y;

                alignLineEndPoint.calcAlignedPoint(Points[IndexOfPointToChange], P, ref Tempx, ref Tempy);
                P.X = Tempx;
                P.Y = Tempy;
            }

            ChangePointInsideArea(P.X, P.Y, FArea);
        }

        //отмена
        public override void Undo(int X, int Y, double[,] TMatrix_ZoomToOrig)
        {

            // A completed rectangle is removed entirely rather than losing one corner; X, Y and
            // the matrix are not used here.
            if (Completed)
            {
                DeletteAll();
                return;
            }

            if (Points.Count > 0)
                DeletteLastPoint();
        }

        //отрисовка
        public override void Paint(Graphics g)
        {
            // The rectangle is built from opposite corners 0 and 2: w and h are their absolute
            // differences, and the branch picks the top-left corner. Example: corner 0 at (50,30)
            // and corner 2 at (10,10) match the third branch, giving (10,10,40,20). Equal X or
            // equal Y matches no strict branch and gives an empty Rectangle, so only the vertex
            // circles show.
            if (Points.Count >= 4)
            {
                Pen pn = new Pen(this.AreaColor, 2);
                for (int i = 0; i < Points.Count; i++)
                    g.DrawEllipse(pn, Points[i].X - 2, Points[i].Y - 2, 4, 4);

                int w = Math.Abs(Points[2].X - Points[0].X);
                int h = Math.Abs(Points[2].Y - Points[0].Y);
                Rectangle rect;

                if ((Points[0].X < Points[2].X) && (Points[0].Y < Points[2].Y))
                    rect = new Rectangle(Points[0].X, Points[0].Y, w, h);
                else if ((Points[0].X < Points[2].X) && (Points[0].Y > Points[2].Y))
                    rect = new Rectangle(Points[0].X, Points[0].Y - h, w, h);
                else if ((Points[0].X > Points[2].X) && (Points[0].Y > Points[2].Y))
                    rect = new Rectangle(Points[0].X - w, Points[0].Y - h, w, h);
                else if ((Points[0].X > Points[2].X) && (Points[0].Y < Points[2].Y))
                    rect = new Rectangle(Points[0].X - w, Points[0].Y, w, h);
                else rect = new Rectangle();
                
                g.DrawRectangle(pn, rect);

                // drawing a color filter at the time of an area selection based on setting density
                SolidBrush myBrush = new SolidBrush(Color.FromArgb(this.TransParent, this.AreaColor));
                g.FillRectangle(myBrush, rect);
                myBrush.Dispose();
                pn.Dispose();
            }
        }

        //рисование на текущем изображении
        public override void Paint(Graphics g, ViewType v)
        {
            // Draws only in the matching view; MeasureArea.Paint(g, v) is empty, so the base call
            // adds nothing.
            if (View == v)
                Paint(g);
			 base.Paint(g, v);
        }

        //отрисовка с учетом увеличения
        public override void ZoomPaint(Graphics g, double[,] TMatrix_OrigToZoom)
        {
            // Same quadrant logic as Paint, applied to the zoomed corners.
            List<Point> TPoints = Utils.TransformPointList_OrigToZoom(Points, TMatrix_OrigToZoom);
            if (TPoints.Count >= 4)
            {
                Pen pn = new Pen(this.AreaColor, 2);
                for (int i = 0; i < TPoints.Count; i++)
                    g.DrawEllipse(pn, TPoints[i].X - 2, TPoints[i].Y - 2, 4, 4);

                int w = Math.Abs(TPoints[2].X - TPoints[0].X);
                int h = Math.Abs(TPoints[2].Y - TPoints[0].Y);
                Rectangle rect;

                if ((TPoints[0].X < TPoints[2].X) && (TPoints[0].Y < TPoints[2].Y))
                    rect = new Rectangle(TPoints[0].X, TPoints[0].Y, w, h);
                else if ((TPoints[0].X < TPoints[2].X) && (TPoints[0].Y > TPoints[2].Y))
                    rect = new Rectangle(TPoints[0].X, TPoints[0].Y - h, w, h);
                else if ((TPoints[0].X > TPoints[2].X) && (TPoints[0].Y > TPoints[2].Y))
                    rect = new Rectangle(TPoints[0].X - w, TPoints[0].Y - h, w, h);
                else if ((TPoints[0].X > TPoints[2].X) && (TPoints[0].Y < TPoints[2].Y))
                    rect = new Rectangle(TPoints[0].X - w, TPoints[0].Y, w, h);
                else rect = new Rectangle();

                g.DrawRectangle(pn, rect);

                // drawing a color filter at the time of an area selection based on setting density
                SolidBrush myBrush = new SolidBrush(Color.FromArgb(this.TransParent, this.AreaColor));
                g.FillRectangle(myBrush, rect);
                myBrush.Dispose();
                pn.Dispose();

                // Clears the temporary zoomed list once drawing is done.
                TPoints.Clear();
            }
        }
    }
}
