/*
 * Draws and edits an axis-aligned rectangle object. Its corners follow a fixed ring order, with 0
 * the anchor and 2 opposite it, and dragging one corner moves its two neighbours too. Screen
 * positions pass through TMatrix_ZoomToOrig before the plain methods run, and drawing maps the
 * stored corners back with TMatrix_OrigToZoom. Unlike the area rectangle, it calls Complete(),
 * draws an outline without fill and can write itself out as text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace TORDAFEN
{
    //Прямоугольник
    public class MeasureObjectRectangle : MeasureObject
    {
        public bool IsPainting;
        
        //Конструктор
        public MeasureObjectRectangle(Color OC)
            : base(OC)
        {}

        /// <summary>
        /// Copying is left wholly to the MeasureObject copy constructor.
        /// </summary>
        public MeasureObjectRectangle(MeasureObjectRectangle f) : base(f) { }

        //Добавление точки
        public override void AddPoint(int px, int py)
        {
            // The first click stores the same point four times, so every corner exists from the
            // start and the rectangle is complete at once. While it is dragged, the caller drops
            // corners 1 to 3 with DeletteRangeOfPoints(1, 3), and the next call appends three
            // more, giving 1 + 3 = 4 again.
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

            if (Points.Count == 4)
                Complete();
        }

        //добавление точки с масштабом
        public override void AddPointFromZoom(int px, int py, double[,] TMatrix_ZoomToOrig)
        {
            Point P = Utils.TransformPoint_ZoomToOrig(new Point(px, py), TMatrix_ZoomToOrig);
            AddPoint(P.X, P.Y);
        }


        //добавление точки с масштабом и линией
        public override void AddPointFromZoomWithAlign(int px, int py, double[,] TMatrix_ZoomToOrig)
        {
            // Aligns against Points[2], the corner opposite the anchor, which exists once the
            // first click has stored four points.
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

        //изменить точку
        public override void ChangePoint(int px, int py)
        {
            // Dragging a corner sets Y on the neighbour that shares its Y and X on the one that
            // shares its X. Example: from (10,10), (50,10), (50,30), (10,30), moving corner 2 to
            // (60,40) gives corner 1 (60,10) and corner 3 (10,40). The dragged corner is left to
            // base.ChangePoint.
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
            Point P = Utils.TransformPoint_ZoomToOrig(new Point(px, py), TMatrix_ZoomToOrig);

            if (Points.Count > 0)
            {
                int Tempx = P.X, Tempy = P.Y;

                // Snaps relative to the dragged corner's current position.
                alignLineEndPoint.calcAlignedPoint(Points[IndexOfPointToChange], P, ref Tempx, ref Tempy);
                P.X = Tempx;
                P.Y = Tempy;
            }

            ChangePoint(P.X, P.Y);
        }

        //отмена
        public override void Undo(int X, int Y, double[,] TMatrix_ZoomToOrig)
        {

            // A completed rectangle is removed entirely on undo; the position and matrix are
            // unused.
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
            // The four ifs use strict comparisons, so at most one outline is drawn. When corners 0
            // and 2 share an X or a Y, only the vertex circles appear.
            if (Points.Count >= 4)
            {
                Pen pn = new Pen(ObjectColor, 2);
                for (int i = 0; i < Points.Count; i++)
                    g.DrawEllipse(pn, Points[i].X - 2, Points[i].Y - 2, 4, 4);

                int w = Math.Abs(Points[2].X - Points[0].X);
                int h = Math.Abs(Points[2].Y - Points[0].Y);

                if ((Points[0].X < Points[2].X) && (Points[0].Y < Points[2].Y))
                    g.DrawRectangle(pn, Points[0].X, Points[0].Y, w, h);

                if ((Points[0].X < Points[2].X) && (Points[0].Y > Points[2].Y))
                    g.DrawRectangle(pn, Points[0].X, Points[0].Y - h, w, h);

                if ((Points[0].X > Points[2].X) && (Points[0].Y > Points[2].Y))
                    g.DrawRectangle(pn, Points[0].X - w, Points[0].Y - h, w, h);

                if ((Points[0].X > Points[2].X) && (Points[0].Y < Points[2].Y))
                    g.DrawRectangle(pn, Points[0].X - w, Points[0].Y, w, h);
                pn.Dispose();
            }
        }

        //отрисовка с учетом увеличения
        public override void ZoomPaint(Graphics g, double[,] TMatrix_OrigToZoom)
        {
            // Same outline logic as Paint, applied to corners mapped to zoomed screen space.
            List<Point> TPoints = Utils.TransformPointList_OrigToZoom(Points, TMatrix_OrigToZoom);
            if (TPoints.Count >= 4)
            {
                Pen pn = new Pen(ObjectColor, 2);
                for (int i = 0; i < TPoints.Count; i++)
                    g.DrawEllipse(pn, TPoints[i].X - 2, TPoints[i].Y - 2, 4, 4);

                int w = Math.Abs(TPoints[2].X - TPoints[0].X);
                int h = Math.Abs(TPoints[2].Y - TPoints[0].Y);

                if ((TPoints[0].X < TPoints[2].X) && (TPoints[0].Y < TPoints[2].Y))
                    g.DrawRectangle(pn, TPoints[0].X, TPoints[0].Y, w, h);

                if ((TPoints[0].X < TPoints[2].X) && (TPoints[0].Y > TPoints[2].Y))
                    g.DrawRectangle(pn, TPoints[0].X, TPoints[0].Y - h, w, h);

                if ((TPoints[0].X > TPoints[2].X) && (TPoints[0].Y > TPoints[2].Y))
                    g.DrawRectangle(pn, TPoints[0].X - w, TPoints[0].Y - h, w, h);

                if ((TPoints[0].X > TPoints[2].X) && (TPoints[0].Y < TPoints[2].Y))
                    g.DrawRectangle(pn, TPoints[0].X - w, TPoints[0].Y, w, h);

                TPoints.Clear();
                pn.Dispose();
            }
        }

        //отрисовка с учетом увеличения на текущем изображении
        public override void ZoomPaintInView(Graphics g, double[,] TMatrix_OrigToZoom, ViewType v)
        {
            // Draws only when the object belongs to view v.
            if (View == v)
                ZoomPaint(g, TMatrix_OrigToZoom);
        }

        //получить данные объекта
        public override string getBaseAreaData()
        {
            // Text layout, one item per line: the colour as "A,R,G,B", the tag "Rect", the point
            // count, one "x,y" per point, then Width and Height. Four corners give 9 lines.
            string Data = ObjectColor.A.ToString() + "," + ObjectColor.R.ToString() + "," + ObjectColor.G.ToString() + "," + ObjectColor.B.ToString() + "\n";

            Data += "Rect\n" + Points.Count.ToString() + "\n";
            foreach (Point p in Points)
                Data += p.X.ToString() + "," + p.Y.ToString() + "\n";
            Data += Width.ToString() + "\n";
            Data += Height.ToString() + "\n";

            return Data;
        }
    }
}
