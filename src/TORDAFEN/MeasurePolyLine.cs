/*
 * Draws a measured polyline as dots joined by segments and converts its segment lengths into
 * real-world sizes. Three drawing paths are provided: original coordinates,
 * perspective-transformed coordinates, and zoomed coordinates. The original and zoomed paths also
 * draw a dashed preview segment from the last point to CursorPoint. The distance methods take
 * their scale from a reference MeasureObject: its points 1 and 2 give the vertical pixel span for
 * Height, and points 2 and 3 give the horizontal span for Width. An optional roof-angle correction
 * is applied when PitchOfRoof is non-empty.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace TORDAFEN
{
    public class MeasurePolyLine : MeasureLine
    {
        public MeasurePolyLine(Color LC)
        {
            LineColor = LC;
        }

        /// <summary>
        /// For 5 points and no point being edited, prevIndex becomes 4, the last point. When point
        /// 3 is being edited it becomes 2. When point 0 is being edited it becomes 1, the point
        /// after it.
        /// </summary>
        public override void setPrevPoint(
            ref int prevIndex)
        {
            if (this.IndexOfPointToChange < 0)
            {
                prevIndex = this.Points.Count - 1;
            }
            else if(this.IndexOfPointToChange > 0)
            {
                prevIndex = this.IndexOfPointToChange - 1;
            }
            else
            {
                prevIndex = 1;
            }
        }
        public override void Paint(Graphics g)
        {
            if (Points.Count > 0)
            {

                // Each point is drawn as a 4-pixel circle centred on it by offsetting 2 in each
                // direction; the pen is disposed at the end of the block.
                Pen BPen = new Pen(LineColor, 4);

                g.DrawEllipse(BPen, Points[0].X - 2, Points[0].Y - 2, 4, 4);

                if (Points.Count > 1)
                {
                    for (int i = 1; i < Points.Count; i++)
                    {
                        g.DrawEllipse(BPen, Points[i].X - 2, Points[i].Y - 2, 4, 4);
                        g.DrawLine(BPen, Points[i - 1].X, Points[i - 1].Y, Points[i].X, Points[i].Y);
                    }
                }
                                
                // Point.Empty (0,0) serves as "no cursor", so no preview is drawn while the cursor
                // sits exactly at the origin. N is always valid here because the block requires at
                // least one point.
                if (CursorPoint != Point.Empty)
                {
                    int N = Points.Count - 1;

                    BPen.DashStyle = DashStyle.Dash;

                    g.DrawEllipse(BPen, CursorPoint.X - 2, CursorPoint.Y - 2, 4, 4);
                    g.DrawLine(BPen, Points[N].X, Points[N].Y, CursorPoint.X, CursorPoint.Y);
                }
                BPen.Dispose();
            }
        }

        public override void Paint(Graphics g, ViewType v)
        {
            // After the base call, this override draws its own points only when its View matches
            // the requested view.
            base.Paint(g, v);
            if (this.View == v)
            {
                Paint(g);
            }
        }

        /// <summary>
        /// Unlike Paint and ZoomPaint, this path draws no dashed cursor preview.
        /// </summary>
        public override void TransfPaint(Graphics g, double[,] TMatrix_OrigToPersp, int MinX, int MinY, bool IsBigPersp, double[,] TMatrix_BigToSmallPersp)
        {
            //此方法为将图片先进行位置变换后，对于多点类型进行单个点的位置变换（系数预乘）
            //然后再画该点和连线
            List<Point> TransfPoints = TransformPoints(TMatrix_OrigToPersp, MinX, MinY, IsBigPersp, TMatrix_BigToSmallPersp);
                        
            if (TransfPoints.Count > 0)
            {

                Pen BPen = new Pen(LineColor, 4);

                g.DrawEllipse(BPen, TransfPoints[0].X - 2, TransfPoints[0].Y - 2, 4, 4);

                if (TransfPoints.Count > 1)
                {
                    for (int i = 1; i < TransfPoints.Count; i++)
                    {
                        g.DrawEllipse(BPen, TransfPoints[i].X - 2, TransfPoints[i].Y - 2, 4, 4);
                        g.DrawLine(BPen, TransfPoints[i - 1].X, TransfPoints[i - 1].Y, TransfPoints[i].X, TransfPoints[i].Y);
                    }
                }

                TransfPoints.Clear();
                BPen.Dispose();
            }
        }

        public override void ZoomPaint(Graphics g, double[,] TMatrix_OrigToZoom)
        {
            // 将原始坐标列表进行缩放及位置变换
            // 再画点和连线
            List<Point> ZoomPoints = Utils.TransformPointList_OrigToZoom(Points, TMatrix_OrigToZoom);

            if (ZoomPoints.Count > 0)
            {

                Pen BPen = new Pen(LineColor, 4);

                g.DrawEllipse(BPen, ZoomPoints[0].X - 2, ZoomPoints[0].Y - 2, 4, 4);

                if (ZoomPoints.Count > 1)
                {
                    for (int i = 1; i < ZoomPoints.Count; i++)
                    {
                        g.DrawEllipse(BPen, ZoomPoints[i].X - 2, ZoomPoints[i].Y - 2, 4, 4);
                        g.DrawLine(BPen, ZoomPoints[i - 1].X, ZoomPoints[i - 1].Y, ZoomPoints[i].X, ZoomPoints[i].Y);
                    }
                }

                if (CursorPoint != Point.Empty)
                {
                    int N = ZoomPoints.Count - 1;

                    BPen.DashStyle = DashStyle.Dash;

                    // CursorPoint is kept in original coordinates, so it goes through the same
                    // zoom transform as the points before it is drawn.
                    Point CP = Utils.TransformPoint_OrigToZoom(CursorPoint, TMatrix_OrigToZoom);

                    g.DrawEllipse(BPen, CP.X - 2, CP.Y - 2, 4, 4);
                    g.DrawLine(BPen, ZoomPoints[N].X, ZoomPoints[N].Y, CP.X, CP.Y);
                }

                ZoomPoints.Clear();
                BPen.Dispose();
            }
        }

        public override void CalculateDistance(MeasureObject FObject, double[,] PerspMatrix, int MinX, int MinY)
        {
            // FObject must have at least four points, because indices 1 to 3 are read. Its points
            // are put through the same perspective transform as this line so that both use the
            // same scale.
            List<Point> SrcRectPoints = Utils.TransformPointListWithMatrix_Min(FObject.Points, PerspMatrix, MinX, MinY);
            Point PT1 = SrcRectPoints[1];
            Point PT2 = SrcRectPoints[2];
            Point PT3 = SrcRectPoints[3];

            double horizontal = 0;
            double vertical = 0;
            double single = 0;
            double total = 0;

            List<Point> P_TransPointList = Utils.TransformPointListWithMatrix_Min(Points, PerspMatrix, MinX, MinY);
            // Earlier results are cleared, so repeating the call replaces them rather than
            // appending.
            DistanceList.Clear();
            // n points give n-1 segments. With a single point the loop never runs and DistanceList
            // holds only a total of 0.
            for (int i = 0; i < P_TransPointList.Count - 1; i++)
            {
                // The pixel differences are scaled by the reference object's size per pixel. For
                // example, with Width 2 over a 200-pixel span and Height 2 over a 100-pixel span,
                // dx = 100 and dy = 50 give 1 and 1, so single is about 1.414.
                horizontal = Math.Abs(P_TransPointList[i].X - P_TransPointList[i + 1].X) * FObject.Width / Math.Abs(PT2.X - PT3.X);
                vertical = Math.Abs(P_TransPointList[i].Y - P_TransPointList[i + 1].Y) * FObject.Height / Math.Abs(PT1.Y - PT2.Y);
                
                single = Math.Sqrt(horizontal * horizontal + vertical * vertical);
                // 如果是屋面示意图视图，则按照角度修正
                if(PitchOfRoof.Length > 0)
                {
                    string[] Strs = PitchOfRoof.Split(' ');
                    double angleRadion = Math.PI * this.RoofAngle / 180;
                    double x1 = P_TransPointList[i].X;
                    double y1 = P_TransPointList[i].Y;
                    double x2 = P_TransPointList[i + 1].X;
                    double y2 = P_TransPointList[i + 1].Y;

                    // 两个点间的屋面参数也不一样，以下的轴线比例1：10
                    double m = 10 * Math.Tan(angleRadion);                

                    // The branch depends only on the first space-separated token of PitchOfRoof.
                    // The first branch scales the vertical term by 100/m²+1, the other by
                    // m²/100+1, and the horizontal term is left uncorrected in both.
                    if(Strs[0] == "立")
                    {
                        // The raw y and x differences here are signed, but squaring removes the
                        // sign, so point order does not matter.
                        single = Math.Sqrt(Math.Pow(((y1 - y2) / (PT1.Y - PT2.Y)), 2) * FObject.Height * FObject.Height * (100 / (m * m) + 1) + Math.Pow((x1 - x2) / (PT2.X - PT3.X), 2) * FObject.Width * FObject.Width);
                    }
                    else
                    {
                        single = Math.Sqrt(Math.Pow(((y1 - y2) / (PT1.Y - PT2.Y)), 2) * FObject.Height * FObject.Height * (m * m / 100 + 1) + Math.Pow((x1 - x2) / (PT2.X - PT3.X), 2) * FObject.Width * FObject.Width);
                    }
                }
                
                DistanceList.Add(single);
                total += single;
            }

            DistanceList.Add(total);

            // The line takes on the reference object's view, and that view later decides in which
            // view Paint(g, v) draws it.
            View = FObject.View;
        }

        /// <summary>
        /// Uses the same formulas as CalculateDistance, but on raw picture coordinates of both this
        /// line and the reference object, with no perspective transform.
        /// </summary>
        public override void CalculateDistanceWoPerspectiveCorrection(MeasureObject FO)
        {
            Point PT1 = FO.Points[1];
            Point PT2 = FO.Points[2];
            Point PT3 = FO.Points[3];

            double horizontal = 0;
            double vertical = 0;
            double single = 0;
            double total = 0;

            DistanceList.Clear();

            // 此处计算对应的实际尺寸，未修正图片视角
            for (int i = 0; i < Points.Count - 1; i++)
            {
                horizontal = Math.Abs(Points[i].X - Points[i + 1].X) * FO.Width / Math.Abs(PT2.X - PT3.X);
                vertical = Math.Abs(Points[i].Y - Points[i + 1].Y) * FO.Height / Math.Abs(PT1.Y - PT2.Y);

                single = Math.Sqrt(horizontal * horizontal + vertical * vertical);
                // 如果是屋面示意图视图，则按照角度修正
                if (PitchOfRoof.Length > 0)
                {
                    string[] Strs = PitchOfRoof.Split(' ');
                    double angleRadion = Math.PI * this.RoofAngle / 180;
                    double x1 = Points[i].X;
                    double y1 = Points[i].Y;
                    double x2 = Points[i + 1].X;
                    double y2 = Points[i + 1].Y;

                    // 两个点间的屋面参数也不一样，以下的轴线比例1：10
                    double m = 10 * Math.Tan(angleRadion);

                    if (Strs[0] == "立")
                    {
                        single = Math.Sqrt(Math.Pow(((y1 - y2) / (PT1.Y - PT2.Y)), 2) * FO.Height * FO.Height * (100 / (m * m) + 1) + Math.Pow((x1 - x2) / (PT2.X - PT3.X), 2) * FO.Width * FO.Width);
                    }
                    else
                    {
                        single = Math.Sqrt(Math.Pow(((y1 - y2) / (PT1.Y - PT2.Y)), 2) * FO.Height * FO.Height * (m * m / 100 + 1) + Math.Pow((x1 - x2) / (PT2.X - PT3.X), 2) * FO.Width * FO.Width);
                    }
                }

                DistanceList.Add(single);
                total += single;
            }

            DistanceList.Add(total);

            View = FO.View;
        }
    }

}
