/*
 * Treats a MeasureLine's points as independent pairs, so points 0–1, 2–3 and so on each form a
 * separate segment. Three painters draw the pairs in original, perspective-transformed and zoomed
 * coordinates. Two of them also draw a dashed band from an unpaired last point to the cursor. The
 * two distance calculations scale each pair's pixel offsets by a reference MeasureObject's width
 * and height and apply an optional roof-pitch correction. They fill DistanceList with one entry
 * per pair, followed by the total.
 */
using System;
using System.Collections.Generic;

namespace TORDAFEN
{
    public class MeasureSegmentedLine : MeasureLine
    {
        public MeasureSegmentedLine(System.Drawing.Color LC)
        {
            LineColor = LC;
        }

        /// <summary>
        /// The anchor for a moved point is its partner in the pair. Moving point 4 anchors on 5,
        /// and moving point 3 anchors on 2. With no point being moved, the last point is the
        /// anchor.
        /// </summary>
        public override void setPrevPoint(ref int prevIndex)
        {
            if (IndexOfPointToChange < 0)
            {
                prevIndex = Points.Count - 1;
            }
            else
            {
                if (IndexOfPointToChange % 2 == 0)
                {
                    prevIndex = IndexOfPointToChange + 1;
                }
                else
                {
                    prevIndex = IndexOfPointToChange - 1;
                }
            }
        }

        public override void Paint(System.Drawing.Graphics g)
        {
            if (Points.Count > 0)
            {
                System.Drawing.Pen P = new System.Drawing.Pen(LineColor, 2);
                g.DrawEllipse(P, Points[0].X - 2, Points[0].Y - 2, 4, 4);
                if (Points.Count > 1)
                {
                    // The counter visits odd indices and draws the pair ending there. With 5
                    // points it takes 1 and 3, drawing 0–1 and 2–3. Point 0 was already circled
                    // above, so the counter > 1 check avoids circling it twice.
                    for (int counter = 1; counter < Points.Count; counter += 2)
                    {
                        if (counter > 1)
                        {
                            g.DrawEllipse(P, Points[counter - 1].X - 2, Points[counter - 1].Y - 2, 4, 4);
                        }
                        g.DrawEllipse(P, Points[counter].X - 2, Points[counter].Y - 2, 4, 4);
                        g.DrawLine(P, Points[counter - 1].X, Points[counter - 1].Y, Points[counter].X, Points[counter].Y);
                    }
                }
                // The cursor part is dashed. The band to the cursor is drawn only for an odd point
                // count, when the last point has no partner yet.
                if (CursorPoint != System.Drawing.Point.Empty)
                {
                    int LastPointIndex = Points.Count - 1;
                    P.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                    g.DrawEllipse(P, CursorPoint.X - 2, CursorPoint.Y - 2, 4, 4);
                    if (Points.Count % 2 == 1)
                    {
                        g.DrawEllipse(P, Points[LastPointIndex].X - 2, Points[LastPointIndex].Y - 2, 4, 4);
                        g.DrawLine(P, Points[LastPointIndex].X, Points[LastPointIndex].Y, CursorPoint.X, CursorPoint.Y);
                    }
                }
                P.Dispose();
            }
        }

        public override void Paint(System.Drawing.Graphics g, ViewType v)
        {
            // The base version draws nothing, so output depends only on the View check.
            base.Paint(g, v);
            if (View == v)
            {
                Paint(g);
            }
        }

        /// <summary>
        /// Draws the pairs in perspective coordinates with no cursor or band.
        /// </summary>
        public override void TransfPaint(System.Drawing.Graphics g, double[,] TMatrix_OrigToPersp, int MinX, int MinY, bool IsBigPersp, double[,] TMatrix_BigToSmallPersp)
        {
            List<System.Drawing.Point> TransfPointList = TransformPoints(TMatrix_OrigToPersp, MinX, MinY, IsBigPersp, TMatrix_BigToSmallPersp);
            if (TransfPointList.Count > 0)
            {
                System.Drawing.Pen P = new System.Drawing.Pen(LineColor, 2);
                g.DrawEllipse(P, TransfPointList[0].X - 2, TransfPointList[0].Y - 2, 4, 4);
                if (TransfPointList.Count > 1)
                {
                    for (int counter = 1; counter < TransfPointList.Count; counter += 2)
                    {
                        if (counter > 1)
                        {
                            g.DrawEllipse(P, TransfPointList[counter - 1].X - 2, TransfPointList[counter - 1].Y - 2, 4, 4);
                        }
                        g.DrawEllipse(P, TransfPointList[counter].X - 2, TransfPointList[counter].Y - 2, 4, 4);
                        g.DrawLine(P, TransfPointList[counter - 1].X, TransfPointList[counter - 1].Y, TransfPointList[counter].X, TransfPointList[counter].Y);
                    }
                }
                TransfPointList.Clear();
                P.Dispose();
            }
        }

        /// <summary>
        /// Points and cursor are both converted to zoom coordinates, and the odd-count test uses
        /// the converted list, which has the same length.
        /// </summary>
        public override void ZoomPaint(System.Drawing.Graphics g, double[,] TMatrix_OrigToZoom)
        {
            List<System.Drawing.Point> ZoomPointList = Utils.TransformPointList_OrigToZoom(Points, TMatrix_OrigToZoom);
            if (ZoomPointList.Count > 0)
            {
                System.Drawing.Pen P = new System.Drawing.Pen(LineColor, 2);
                g.DrawEllipse(P, ZoomPointList[0].X - 2, ZoomPointList[0].Y - 2, 4, 4);
                if (ZoomPointList.Count > 1)
                {
                    for (int counter = 1; counter < ZoomPointList.Count; counter += 2)
                    {
                        if (counter > 1)
                        {
                            g.DrawEllipse(P, ZoomPointList[counter - 1].X - 2, ZoomPointList[counter - 1].Y - 2, 4, 4);
                        }
                        g.DrawEllipse(P, ZoomPointList[counter].X - 2, ZoomPointList[counter].Y - 2, 4, 4);
                        g.DrawLine(P, ZoomPointList[counter - 1].X, ZoomPointList[counter - 1].Y, ZoomPointList[counter].X, ZoomPointList[counter].Y);
                    }
                }
                if (CursorPoint != System.Drawing.Point.Empty)
                {
                    int LastPointIndex = ZoomPointList.Count - 1;
                    P.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                    System.Drawing.Point PCZoom = Utils.TransformPoint_OrigToZoom(CursorPoint, TMatrix_OrigToZoom);
                    g.DrawEllipse(P, PCZoom.X - 2, PCZoom.Y - 2, 4, 4);
                    if (ZoomPointList.Count % 2 == 1)
                    {
                        g.DrawEllipse(P, ZoomPointList[LastPointIndex].X - 2, ZoomPointList[LastPointIndex].Y - 2, 4, 4);
                        g.DrawLine(P, ZoomPointList[LastPointIndex].X, ZoomPointList[LastPointIndex].Y, PCZoom.X, PCZoom.Y);
                    }
                }
                ZoomPointList.Clear();
                P.Dispose();
            }
        }

        /// <summary>
        /// FObject needs at least four points. After the same perspective transform, the X span of
        /// its third and fourth points stands for FObject.Width, and the Y span of its second and
        /// third points stands for FObject.Height.
        /// </summary>
        public override void CalculateDistance(MeasureObject FObject, double[,] PerspMatrix, int MinX, int MinY)
        {
            //FObject.Height = La distancia del lado izquierdo
            //FObject.Width = La distancia del lado inferior
            List<System.Drawing.Point> TransfObjPoints = Utils.TransformPointListWithMatrix_Min(FObject.Points, PerspMatrix, MinX, MinY);
            System.Drawing.Point TransfObjPoint2 = TransfObjPoints[1],
                TransfObjPoint3 = TransfObjPoints[2],
                TransfObjPoint4 = TransfObjPoints[3];
            double horizontal = 0;
            double vertical = 0;
            double distance = 0;
            double totalDistance = 0.0;
            List<System.Drawing.Point> TransfPoints = Utils.TransformPointListWithMatrix_Min(Points, PerspMatrix, MinX, MinY);
            // Earlier results are cleared, so repeated calls replace them rather than appending.
            DistanceList.Clear();
            // Pairs are taken in steps of two, so an unpaired last point adds no segment.
            for (int counter = 0; counter < (TransfPoints.Count - 1); counter += 2)
            {
                // Example: pair offsets of 100 by 50 pixels, reference spans of 200 and 100
                // pixels, Width 4 and Height 3 give 2 and 1.5, so the distance is √(4 + 2.25) =
                // 2.5.
                horizontal = (Math.Abs(TransfPoints[counter].X - TransfPoints[counter + 1].X)) * FObject.Width / Math.Abs(TransfObjPoint3.X - TransfObjPoint4.X);
                vertical = (Math.Abs(TransfPoints[counter].Y - TransfPoints[counter + 1].Y)) * FObject.Height / Math.Abs(TransfObjPoint2.Y - TransfObjPoint3.Y);
                distance = Math.Sqrt(horizontal * horizontal + vertical * vertical);
                
                // With a pitch, the distance is recomputed from the signed offsets and replaces
                // the plain value. The vertical part is scaled by the pitch, while the horizontal
                // part stays the same.
                if (PitchOfRoof.Length > 0)
                {
                    String[] pitchOfRoofList = PitchOfRoof.Split(new[] { ' ' });
                    double angleRad = Math.PI * RoofAngle / 180.0;

                    double x1 = TransfPoints[counter].X;
                    double y1 = TransfPoints[counter].Y;
                    double x2 = TransfPoints[counter+1].X;
                    double y2 = TransfPoints[counter+1].Y;

                    // ig² / 100 equals tan²(angle). So the cosine-style branch multiplies the
                    // squared vertical part by tan² + 1 = 1/cos², and the matching branch by
                    // 1/tan² + 1 = 1/sin².
                    double ig = 10 * Math.Tan(angleRad);

                    if (pitchOfRoofList[0] == "立")
                    {
                        // Continuing the example at 45°, both factors are 2, so a1 = 1.5² · 2 =
                        // 4.5, and the distance becomes √(4.5 + 4) ≈ 2.915.
                        double a1 = (Math.Pow((y1 - y2) / (TransfObjPoint2.Y - TransfObjPoint3.Y), 2)) * FObject.Height * FObject.Height * (100.0 / (ig * ig) + 1);
                        double a2 = (Math.Pow((x1 - x2) / (TransfObjPoint3.X - TransfObjPoint4.X), 2)) * FObject.Width * FObject.Width;

                        distance = Math.Sqrt(a1 + a2);
                    }
                    else
                    {
                        double a1 = (Math.Pow((y1 - y2) / (TransfObjPoint2.Y - TransfObjPoint3.Y), 2)) * FObject.Height * FObject.Height * (ig * ig / 100.0 + 1);
                        double a2 = (Math.Pow((x1 - x2) / (TransfObjPoint3.X - TransfObjPoint4.X), 2)) * FObject.Width * FObject.Width;

                        distance = Math.Sqrt(a1 + a2);
                    }
                }

                DistanceList.Add(distance);
                totalDistance += distance;
            }
            // The total is appended last, so the list holds one entry per pair plus one. With
            // fewer than two points, it holds only a total of 0.
            DistanceList.Add(totalDistance);
            // The line takes the reference object's view, so view-filtered painting then matches
            // that object.
            View = FObject.View;
        }

        /// <summary>
        /// Same calculation as CalculateDistance, on untransformed line points and FO's
        /// untransformed points 2 to 4.
        /// </summary>
        public override void CalculateDistanceWoPerspectiveCorrection(MeasureObject FO)
        {
            //FObject.Height = La distancia del lado izquierdo
            //FObject.Width = La distancia del lado inferior
            System.Drawing.Point ObjPoint2 = FO.Points[1],
                ObjPoint3 = FO.Points[2],
                ObjPoint4 = FO.Points[3];
            double horizontal = 0;
            double vertical = 0;
            double distance = 0;
            double totalDistance = 0.0;
            // Cleared here, as in the perspective variant, so the list holds only this run's
            // segments and total.
            DistanceList.Clear();
            // Steps by two over pairs, as in the perspective variant.
            for (int counter = 0; counter < (Points.Count - 1); counter += 2)
            {
                horizontal = (Math.Abs(Points[counter].X - Points[counter + 1].X)) * FO.Width / Math.Abs(ObjPoint3.X - ObjPoint4.X);
                vertical = (Math.Abs(Points[counter].Y - Points[counter + 1].Y)) * FO.Height / Math.Abs(ObjPoint2.Y - ObjPoint3.Y);
                distance = Math.Sqrt(horizontal * horizontal + vertical * vertical);
                
                if (PitchOfRoof.Length > 0)
                {
                    String[] pitchOfRoofList = PitchOfRoof.Split(new[] { ' ' });
                    double angleRad = Math.PI * RoofAngle / 180.0;

                    double x1 = Points[counter].X;
                    double y1 = Points[counter].Y;
                    double x2 = Points[counter+1].X;
                    double y2 = Points[counter+1].Y;

                    double ig = 10 * Math.Tan(angleRad);

                    // Same sine-style or cosine-style scaling of the vertical part as in the
                    // perspective variant.
                    if (pitchOfRoofList[0] == "立")
                    {
                        double a1 = (Math.Pow((y1 - y2) / (ObjPoint2.Y - ObjPoint3.Y), 2)) * FO.Height * FO.Height * (100.0 / (ig * ig) + 1);
                        double a2 = (Math.Pow((x1 - x2) / (ObjPoint3.X - ObjPoint4.X), 2)) * FO.Width * FO.Width;

                        distance = Math.Sqrt(a1 + a2);
                    }
                    else
                    {
                        double a1 = (Math.Pow((y1 - y2) / (ObjPoint2.Y - ObjPoint3.Y), 2)) * FO.Height * FO.Height * (ig * ig / 100.0 + 1);
                        double a2 = (Math.Pow((x1 - x2) / (ObjPoint3.X - ObjPoint4.X), 2)) * FO.Width * FO.Width;

                        distance = Math.Sqrt(a1 + a2);
                    }
                }
                
                DistanceList.Add(distance);
                totalDistance += distance;
            }
            // The total goes last here too, so GetLastDistance returns it.
            DistanceList.Add(totalDistance);
            View = FO.View;
        }
    }
}
