/*
 * Gives a figure the real size and colour of a reference object, and derives from it a real area,
 * a pixel count and a text record. Painting takes the points as stored, mapped to the zoom view,
 * or mapped to the perspective picture through TransformPoints. All three routes draw through
 * PaintPolygon.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace TORDAFEN
{
    /// <summary>
    /// Reference object: a figure of known real Width and Height that sets the scale of every
    /// area and distance of its view.
    /// </summary>
    public class MeasureObject : MeasureFigure
    {
        public float Width;
        public float Height;
        public bool HasDimentions;
        public Color ObjectColor;

        public MeasureObject(Color OC)
        {
            ObjectColor = OC;
        }

        /// <summary>
        /// Copies size and colour on top of the MeasureFigure copy, so a copied reference keeps its
        /// dimensions.
        /// </summary>
        public MeasureObject(MeasureObject f)
            : base(f)
        {
            Width = f.Width;
            Height = f.Height;
            HasDimentions = f.HasDimentions;
            ObjectColor = f.ObjectColor;
        }

        public void SetDimensions(float W, float H)
        {
            Width = W;
            Height = H;
            HasDimentions = true;
        }

        // A cleared reference has to be sized again.
        public override void DeletteAll()
        {
            base.DeletteAll();
            HasDimentions = false;
        }

        // Real area of the reference.
        public void CalculateRealArea()
        {
            // Casting Width first makes the product a double: Width 2.5 and Height 4 store 10. The
            // points play no part.
            AreaValue = (double)Width * Height;
        }

        // Pixels inside the polygon, counted as the overlap of areas is counted.
        public int CalculatePixelsCount(List<Point> TPoints)
        {
            int count = 0;
            if (TPoints.Count == 0)
                return 0;
            // This is the inclusive bounding box of the polygon. The scan below calls
            // Utils.PointInPoly once per pixel, so a box from (0,0) to (9,4) costs 10*5 = 50
            // tests.
            int left = int.MaxValue, right = int.MinValue, top = int.MaxValue, bottom = int.MinValue;
            foreach (Point p in TPoints)
            {
                left = Math.Min(left, p.X); right = Math.Max(right, p.X);
                top = Math.Min(top, p.Y); bottom = Math.Max(bottom, p.Y);
            }
            for (int x = left; x <= right; x++)
                for (int y = top; y <= bottom; y++)
                    if (Utils.PointInPoly(TPoints, x, y))
                        count++;
            return count;
        }

        // Same layout as MeasureObjectRectangle.getBaseAreaData, with "Poly" as the shape.
        public virtual string getBaseAreaData()
        {
            // Each record line ends in \n: A,R,G,B, then the shape word, the point count, one x,y
            // line per point, Width and Height. Three points give eight lines.
            string Data = ObjectColor.A.ToString() + "," + ObjectColor.R.ToString() + "," + ObjectColor.G.ToString() + "," + ObjectColor.B.ToString() + "\n";
            Data += "Poly\n" + Points.Count.ToString() + "\n";
            foreach (Point p in Points)
                Data += p.X.ToString() + "," + p.Y.ToString() + "\n";
            Data += Width.ToString() + "\n";
            Data += Height.ToString() + "\n";
            return Data;
        }

        protected void PaintPolygon(Graphics g, List<Point> TPoints)
        {
            Pen pn = new Pen(ObjectColor, 2);
            for (int i = 0; i < TPoints.Count; i++)
            {
                // Draws a 4-pixel circle centred on each point, then a segment from the previous
                // point.
                g.DrawEllipse(pn, TPoints[i].X - 2, TPoints[i].Y - 2, 4, 4);
                if (i > 0)
                    g.DrawLine(pn, TPoints[i - 1], TPoints[i]);
            }
            // The closing edge appears only once the figure is completed, so an outline in
            // progress stays open.
            if (Completed && TPoints.Count > 1)
                g.DrawLine(pn, TPoints[TPoints.Count - 1], TPoints[0]);
            pn.Dispose();
        }

        public virtual void Paint(Graphics g)
        {
            PaintPolygon(g, Points);
        }

        public virtual void Paint(Graphics g, ViewType v)
        {
            // Draws only figures of the given view; other views are skipped.
            if (View == v)
                Paint(g);
        }

        public virtual void ZoomPaint(Graphics g, double[,] TMatrix_OrigToZoom)
        {
            PaintPolygon(g, Utils.TransformPointList_OrigToZoom(Points, TMatrix_OrigToZoom));
        }

        public virtual void ZoomPaintInView(Graphics g, double[,] TMatrix_OrigToZoom, ViewType v)
        {
            if (View == v)
                ZoomPaint(g, TMatrix_OrigToZoom);
        }

        public void TransfPaint(Graphics g, double[,] TMatrix_OrigToPersp, int MinX, int MinY, bool IsBigPersp, double[,] TMatrix_BigToSmallPersp)
        {
            PaintPolygon(g, TransformPoints(TMatrix_OrigToPersp, MinX, MinY, IsBigPersp, TMatrix_BigToSmallPersp));
        }
    }
}
