/*
 * Checks the measuring figures on their own, with no main window. A rectangle reference of known
 * metres sets the scale. Polygon areas are measured through it and rectangles are taken off them.
 * Lines add up their segments, and points are moved, copied and mapped between original, zoom and
 * straightened coordinates. Reference, Polygon and RemRectangle build figures through the same
 * AddPoint, DeletteRangeOfPoints and Complete calls the drawing code makes. CalcArea runs the area
 * steps in the order they depend on each other. With the 100 x 50 px, 2 x 1 m reference, 1 px is
 * 0.02 m and 2500 px² is 1 m², and every expected value below follows from that.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace TORDAFEN.Tests
{
    public class FigureTests
    {
        // A 100 x 50 pixel rectangle reference of 2 x 1 m, drawn as the zoom box does: press,
        // then drag to the opposite corner.
        private static MeasureObject Reference()
        {
            MeasureObject fo = new MeasureObjectRectangle(Color.Green);
            fo.AddPoint(10, 10);
            fo.Complete();
            // Done in the same order as the zoom box drawing; the values asserted below only hold
            // if the result is the box from (10, 10) to (110, 60).
            fo.DeletteRangeOfPoints(1, 3);
            fo.AddPoint(110, 60);
            fo.SetDimensions(2, 1);
            return fo;
        }

        /// <summary>
        /// Takes x, y pairs in order, so xy needs an even length; with an odd length xy[i + 1] runs
        /// past the end.
        /// </summary>
        private static MeasureArea Polygon(params int[] xy)
        {
            MeasureArea fa = new MeasureAreaPolygon(Color.Red);
            for (int i = 0; i < xy.Length; i += 2)
                fa.AddPoint(xy[i], xy[i + 1]);
            fa.Complete();
            return fa;
        }

        /// <summary>
        /// Both corners go through AddPointInsideArea, so each is checked against fa; the test of a
        /// start outside fa shows that a refused first corner leaves the figure empty.
        /// </summary>
        private static MeasureArea RemRectangle(MeasureArea fa, int x1, int y1, int x2, int y2)
        {
            MeasureArea r = new MeasureAreaRectangle(Color.Blue);
            r.AddPointInsideArea(x1, y1, fa);
            r.DeletteRangeOfPoints(1, 3);
            r.AddPointInsideArea(x2, y2, fa);
            r.Complete();
            return r;
        }

        // The steps of calcArea without perspective: measured area less the subtracted areas.
        private static double CalcArea(MeasureObject fo, MeasureArea fa, MeasureRemArea aR)
        {
            // Runs before fo.AreaValue is read, since both calculations below are handed that
            // value.
            fo.CalculateRealArea();
            double gArea = fo.CalculateGreenArea(fo.Points);
            int pixels = fo.CalculatePixelsCount(fo.Points);
            fa.CalculateRealArea(fo.AreaValue, gArea, fa.Points);
            // aR takes the reference's view before it calculates; the last area test shows that
            // rectangles of another view add nothing to the total.
            aR.View = fo.View;
            aR.CalculateRealAreaWoPerspectiveCorrection(fo.AreaValue, gArea, pixels, fo.View);
            return fa.AreaValue - aR.TotalAreaValue;
        }

        [Fact]
        public void PolygonAreaIsScaledByReferenceAndSubtractedAreasLowerIt()
        {
            MeasureObject fo = Reference();
            MeasureArea fa = Polygon(0, 0, 200, 0, 200, 100, 0, 100);
            MeasureRemArea aR = new MeasureRemArea();

            // 200 x 100 px = 20000 px², four times the 5000 px² of the 2 m² reference, so 8 m²
            // with nothing subtracted.
            Assert.Equal(8.0, CalcArea(fo, fa, aR), 6);

            // The 50 x 50 px rectangle is 2500 px² = 1 m², leaving 7 m²; CalcArea runs again on
            // the same objects and the earlier result does not linger.
            aR.AddArea(RemRectangle(fa, 20, 20, 70, 70));
            Assert.Equal(7.0, CalcArea(fo, fa, aR), 6);
        }

        [Fact]
        public void OverlappingSubtractedAreasAreTakenOffOnce()
        {
            MeasureObject fo = Reference();
            MeasureArea fa = Polygon(0, 0, 200, 0, 200, 100, 0, 100);
            MeasureRemArea aR = new MeasureRemArea();
            aR.AddArea(RemRectangle(fa, 20, 20, 70, 70));
            // The spans 20..70 and 45..95 share 25 x 50 px = 0.5 m², so their union is 1.5 m² and
            // the area is 8 − 1.5 = 6.5 rather than 8 − 2 = 6.
            aR.AddArea(RemRectangle(fa, 45, 20, 95, 70));

            Assert.Equal(6.5, CalcArea(fo, fa, aR), 6);
        }

        [Fact]
        public void SubtractedRectangleOutsideTheAreaIsNotStarted()
        {
            MeasureArea fa = Polygon(0, 0, 200, 0, 200, 100, 0, 100);
            MeasureArea r = new MeasureAreaRectangle(Color.Blue);
            // (300, 20) lies outside the 200 x 100 polygon, so the first corner is refused and the
            // figure stays empty.
            r.AddPointInsideArea(300, 20, fa);
            Assert.True(r.IsEmpty());
        }

        [Fact]
        public void SegmentedLineGivesItsLength()
        {
            MeasureLineList fll = new MeasureLineList(Color.Orange);
            MeasureLine line = new MeasureSegmentedLine(Color.Orange);
            fll.AddFigure(line);
            // Points pair into separate segments: (0,0)-(30,40) is 50 px and (0,0)-(50,0) is 50
            // px, each 1 m at 0.02 m per px, so the last distance is the 2 m total; the line
            // joined the list before it had points.
            line.AddPoint(0, 0);
            line.AddPoint(30, 40);
            line.AddPoint(0, 0);
            line.AddPoint(50, 0);
            line.Complete();

            fll.CalculateDistanceWoPerspectiveCorrection(Reference());

            Assert.Equal(2.0, fll.GetLastDistance(), 6);
        }

        // A perspective matrix that leaves every point where it is.
        private static readonly double[,] Same = { { 1, 0, 0 }, { 0, 1, 0 }, { 0, 0, 1 } };

        [Fact]
        public void DistancesCalculatedAgainReplaceTheEarlierOnes()
        {
            MeasureLineList fll = new MeasureLineList(Color.Orange);
            MeasureLine poly = new MeasurePolyLine(Color.Orange);
            poly.AddPoint(10, 10);
            poly.AddPoint(60, 10);
            poly.AddPoint(60, 35);
            MeasureLine seg = new MeasureSegmentedLine(Color.Orange);
            seg.AddPoint(10, 10);
            seg.AddPoint(110, 10);
            fll.AddFigure(poly);
            fll.AddFigure(seg);
            MeasureObject fo = Reference();

            // Both calls use the identity matrix with zero offsets; between them the last point
            // moves from (60, 35) to (60, 60), so the second segment grows from 25 px (0.5 m) to
            // 50 px (1 m).
            fll.CalculateDistance(fo, Same, 0, 0);
            poly.Points[2] = new Point(60, 60);
            fll.CalculateDistance(fo, Same, 0, 0);

            // A line's list holds its segment lengths and then their total, and the list's holds
            // each figure's total and then their sum (2 + 2 = 4); values left from the first call,
            // such as 0.5 or 1.5, would show here.
            Assert.Equal(new[] { 1.0, 1.0, 2.0 }, poly.DistanceList);
            Assert.Equal(new[] { 2.0, 2.0 }, seg.DistanceList);
            Assert.Equal(new[] { 2.0, 2.0, 4.0 }, fll.DistanceList);

            // Without perspective the lengths are the same, because the identity matrix moves no
            // point.
            fll.CalculateDistanceWoPerspectiveCorrection(fo);
            Assert.Equal(new[] { 2.0, 2.0, 4.0 }, fll.DistanceList);
        }

        [Fact]
        public void DraggedPointInZoomViewMovesTheFigureItBelongsTo()
        {
            MeasureLineList fll = new MeasureLineList(Color.Orange);
            MeasureLine first = new MeasurePolyLine(Color.Orange);
            first.AddPoint(10, 10);
            first.AddPoint(60, 10);
            MeasureLine last = new MeasurePolyLine(Color.Orange);
            last.AddPoint(10, 50);
            last.AddPoint(60, 50);
            fll.AddFigure(first);
            fll.AddFigure(last);

            // (61, 11) is about 1.4 px from first's (60, 10), within the 5 px reach; the point
            // found here is the one the next two calls move.
            Assert.True(fll.IsMouseNearOfPointFromZoom(new Point(61, 11), 5, Same));
            fll.ChangePointFromZoom(80, 20, Same);
            Assert.Equal(new Point(80, 20), first.Points[1]);
            // With align, (100, 12) lands at (100, 10), the y of first's other point (10, 10), so
            // the segment stays level.
            fll.ChangePointFromZoomWithAlign(100, 12, Same);
            Assert.Equal(new Point(100, 10), first.Points[1]);
            Assert.Equal(new[] { new Point(10, 50), new Point(60, 50) }, last.Points);
        }

        [Fact]
        public void CopiedAreaKeepsItsOwnPoints()
        {
            MeasureAreaPolygon fa = (MeasureAreaPolygon)Polygon(0, 0, 200, 0, 200, 100);
            // The copy gets its own point list: adding to it leaves fa at 3 points, and clearing
            // fa leaves the copy at 4.
            MeasureAreaPolygon copy = new MeasureAreaPolygon(fa);
            copy.AddPoint(0, 100);
            Assert.Equal(3, fa.Points.Count);
            fa.DeletteAll();
            Assert.Equal(4, copy.Points.Count);
        }

        [Fact]
        public void OverlapOfAnotherViewIsNotTakenOffThisView()
        {
            MeasureObject fo = Reference();
            MeasureArea fa = Polygon(0, 0, 200, 0, 200, 100, 0, 100);
            MeasureRemArea aR = new MeasureRemArea();
            aR.AddArea(RemRectangle(fa, 20, 20, 70, 70));
            // Two North rectangles, spanning x 120..170 and 145..195, overlap by 25 x 50 px.
            for (int x = 120; x <= 145; x += 25)
            {
                MeasureArea north = RemRectangle(fa, x, 20, x + 50, 70);
                north.View = ViewType.North;
                aR.AddArea(north);
            }
            fo.CalculateRealArea();
            double gArea = fo.CalculateGreenArea(fo.Points);
            int pixels = fo.CalculatePixelsCount(fo.Points);

            // With view None the total of 1.0 is just the None rectangle's 2500 px²; the North
            // rectangles and their overlap take nothing off, with perspective correction or
            // without it.
            aR.CalculateRealAreaWoPerspectiveCorrection(fo.AreaValue, gArea, pixels, ViewType.None);
            Assert.Equal(1.0, aR.TotalAreaValue, 6);
            aR.CalculateRealAreaWithPerspectiveCorrection(fo.AreaValue, gArea, pixels, ViewType.None, Same, 0, 0, false, null);
            Assert.Equal(1.0, aR.TotalAreaValue, 6);
        }

        [Fact]
        public void DraggedCornerOfSubtractedRectangleKeepsItARectangle()
        {
            MeasureArea fa = Polygon(0, 0, 200, 0, 200, 200);
            MeasureArea r = RemRectangle(fa, 50, 10, 60, 20);
            // The corner (60, 20) is picked within 3 px; the changes below move it together with
            // the corners that share its x or its y.
            Assert.True(r.IsMouseNearOfPoint(new Point(60, 20), 3));

            // (190, 180) is inside, but the corner (50, 180) it would make is not.
            r.ChangePointInsideArea(190, 180, fa);
            Assert.Equal(new[] { new Point(50, 10), new Point(60, 10), new Point(60, 20), new Point(50, 20) }, r.Points);

            // (100, 40) keeps all four corners inside, so (50, 10) stays and the box becomes 50 x
            // 30.
            r.ChangePointInsideArea(100, 40, fa);
            Assert.Equal(new[] { new Point(50, 10), new Point(100, 10), new Point(100, 40), new Point(50, 40) }, r.Points);
        }

        [Fact]
        public void PointTakenToZoomViewAndBackReturnsToItself()
        {
            double[,] toZoom = null, toOrig = null;
            PictureBox pb = new PictureBox { Width = 400, Height = 300 };
            // The 400 x 300 box shows the 200 x 150 region at (50, 20), which is a scale of 2 on
            // both axes.
            Utils.CreateTMatrix(pb, new Rectangle(50, 20, 200, 150), ref toZoom, ref toOrig);

            // (120 − 50) x 2 = 140 and (80 − 20) x 2 = 120.
            Point zoom = Utils.TransformPoint_OrigToZoom(new Point(120, 80), toZoom);
            Assert.Equal(new Point(140, 120), zoom);

            MeasureArea fa = new MeasureAreaPolygon(Color.Red);
            // toOrig undoes toZoom, so the point is stored at its original place.
            fa.AddPointFromZoom(zoom.X, zoom.Y, toOrig);
            Assert.Equal(new Point(120, 80), fa.Points[0]);
        }

        [Fact]
        public void PerspectiveTakesReferenceCornersToRectangleOfItsProportions()
        {
            MeasureObject fo = new MeasureObjectPolygon4(Color.Green);
            foreach (Point p in new[] { new Point(100, 100), new Point(300, 130), new Point(280, 260), new Point(90, 240) })
                fo.AddPoint(p.X, p.Y);
            fo.SetDimensions(4, 3);
            double[,] toPersp = null, toOrig = null;
            int minX = 0, minY = 0, maxX = 0, maxY = 0;
            // toPersp maps onto the straightened plane and toOrig maps back; minX and minY are
            // passed on as offsets to the line calculation below.
            Utils.MakePerspectiveMatrix(new Bitmap(400, 300), fo, null, ref toPersp, ref toOrig, ref minX, ref minY, ref maxX, ref maxY);

            List<Point> c = Utils.TransformPointListWithMatrix(fo.Points, toPersp);
            // The first corner stays put, the top edge becomes level, the sides become upright and
            // width over height comes to 4/3, each within 1 px or 0.02.
            Assert.Equal(fo.Points[0], c[0]);
            Assert.InRange(c[1].Y - c[0].Y, -1, 1);
            Assert.InRange(c[2].X - c[1].X, -1, 1);
            Assert.InRange(c[3].X - c[0].X, -1, 1);
            Assert.InRange((c[1].X - c[0].X) / (double)(c[3].Y - c[0].Y), 4 / 3.0 - 0.02, 4 / 3.0 + 0.02);
            Assert.Equal(fo.Points[2], Utils.TransformPointWithMatrix(c[2], toOrig));

            // A line along two sides of the reference measures Width + Height.
            MeasureLine line = new MeasurePolyLine(Color.Orange);
            line.AddPoint(100, 100);
            line.AddPoint(300, 130);
            line.AddPoint(280, 260);
            line.CalculateDistance(fo, toPersp, minX, minY);
            // 4 m along the top plus 3 m down the side gives 7 m, within 0.05.
            Assert.InRange(line.GetLastDistance(), 6.95, 7.05);
        }
    }
}
