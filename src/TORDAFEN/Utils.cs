/*
 * Moves points between the original picture, the zoom box and the perspective-corrected picture,
 * builds and applies the perspective correction, and provides geometry, picture, file, cursor and
 * dialog-placement helpers. MakePerspectiveMatrix or its zoom variant must run first. It yields
 * the two projective matrices and the MinX, MinY, MaxX, MaxY bounds that MakePerspectivePicture,
 * MakePerspectivePicture2 and TransformPointWithMatrix_Min take, all in one frame where the
 * perspective bitmap's pixel (0,0) is the point (MinX, MinY). CreateTMatrix likewise supplies the
 * matrices that the zoom methods read. Every method is static, and no state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace TORDAFEN
{
    /// <summary>
    /// Helpers for the pictures and the figures. Point transforms use 3 x 3 homogeneous matrices:
    /// the zoom matrices scale and shift, the perspective matrices are projective.
    /// </summary>
    public static partial class Utils
    {
        // Largest perspective picture kept at full size; a bigger one is scaled down.
        private const int MaxPerspPixels = 2048 * 2048;

        #region Point transforms
        /// <summary>
        /// Projects P through M: both coordinates are divided by the homogeneous weight w from the
        /// bottom row, then rounded to the nearest pixel rather than truncated.
        /// </summary>
        public static Point TransformPointWithMatrix(Point P, double[,] M)
        {
            // For the matrices from CreateTMatrix the bottom row is 0 0 1, so w is 1 and only
            // scale and shift remain.
            double w = M[2, 0] * P.X + M[2, 1] * P.Y + M[2, 2];
            return new Point((int)Math.Round((M[0, 0] * P.X + M[0, 1] * P.Y + M[0, 2]) / w),
                             (int)Math.Round((M[1, 0] * P.X + M[1, 1] * P.Y + M[1, 2]) / w));
        }

        /// <summary>
        /// Gives the point as a pixel of the perspective bitmap, whose pixel (0,0) stands for
        /// (MinX, MinY) in the corrected frame.
        /// </summary>
        public static Point TransformPointWithMatrix_Min(Point P, double[,] M, int MinX, int MinY)
        {
            Point T = TransformPointWithMatrix(P, M);
            return new Point(T.X - MinX, T.Y - MinY);
        }

        public static Point TransformPoint_ZoomToOrig(Point P, double[,] TMatrix_ZoomToOrig)
        {
            return TransformPointWithMatrix(P, TMatrix_ZoomToOrig);
        }

        public static Point TransformPoint_OrigToZoom(Point P, double[,] TMatrix_OrigToZoom)
        {
            return TransformPointWithMatrix(P, TMatrix_OrigToZoom);
        }

        public static List<Point> TransformPointListWithMatrix(List<Point> L, double[,] M)
        {
            return L.Select(p => TransformPointWithMatrix(p, M)).ToList();
        }

        public static List<Point> TransformPointListWithMatrix_Min(List<Point> L, double[,] M, int MinX, int MinY)
        {
            return L.Select(p => TransformPointWithMatrix_Min(p, M, MinX, MinY)).ToList();
        }

        public static List<Point> TransformPointList_OrigToZoom(List<Point> L, double[,] TMatrix_OrigToZoom)
        {
            return TransformPointListWithMatrix(L, TMatrix_OrigToZoom);
        }

        // Scroll positions are in pixels of the whole zoomed image.
        public static Point TransformZoomPointToOriginal_BigImage(Point P, Size OrigSize, Size ZoomSize)
        {
            // Scales each axis by the ratio of the two sizes and rounds. With an original 4000
            // wide and a zoomed image 1000 wide, X 250 becomes 1000.
            return new Point((int)Math.Round((double)P.X * OrigSize.Width / ZoomSize.Width), (int)Math.Round((double)P.Y * OrigSize.Height / ZoomSize.Height));
        }

        public static Point TransformOriginalToZoomPoint_BigImage(Point P, Size OrigSize, Size ZoomSize)
        {
            // Swapping the two sizes gives the inverse scaling.
            return TransformZoomPointToOriginal_BigImage(P, ZoomSize, OrigSize);
        }

        /// <summary>
        /// Matrices between the rectangle of the original picture shown in the zoom box and the
        /// box itself.
        /// </summary>
        public static void CreateTMatrix(PictureBox pb, Rectangle ZoomRect_OrigImage, ref double[,] TMatrix_OrigToZoom, ref double[,] TMatrix_ZoomToOrig)
        {
            // sx and sy are box pixels per original pixel, taken from the control's full Width and
            // Height rather than its client size.
            double sx = (double)pb.Width / ZoomRect_OrigImage.Width;
            double sy = (double)pb.Height / ZoomRect_OrigImage.Height;
            // With a box 400 wide and a rectangle at X 100 of width 200, sx is 2, so original X
            // 150 maps to 2·150 − 200 = 100, and the inverse maps 100 back to 100 / 2 + 100 = 150.
            TMatrix_OrigToZoom = new double[,] { { sx, 0, -ZoomRect_OrigImage.X * sx }, { 0, sy, -ZoomRect_OrigImage.Y * sy }, { 0, 0, 1 } };
            TMatrix_ZoomToOrig = new double[,] { { 1 / sx, 0, ZoomRect_OrigImage.X }, { 0, 1 / sy, ZoomRect_OrigImage.Y }, { 0, 0, 1 } };
        }
        #endregion

        #region Perspective
        /// <summary>
        /// Projective matrix that takes the four reference corners to a rectangle of the
        /// reference's real proportions and of the same pixel area: corner 0 stays, 0-1 runs along
        /// X (Width) and 1-2 along Y (Height), as the distance calculations read them.
        /// </summary>
        public static void MakePerspectiveMatrix(Bitmap Picture, MeasureObject Fig, StreamWriter sw, ref double[,] TMatrix_OrigToPersp, ref double[,] TMatrix_PerspToOrig, ref int MinX, ref int MinY, ref int MaxX, ref int MaxY)
        {
            MakePerspective(Picture.Size, Fig.Points, Fig, sw, ref TMatrix_OrigToPersp, ref TMatrix_PerspToOrig, ref MinX, ref MinY, ref MaxX, ref MaxY);
        }

        // Same, for the zoom picture: the corners are first taken to the zoom box.
        public static void MakePerspectiveMatrix_Zoom(Bitmap Picture, MeasureObject Fig, StreamWriter sw, ref double[,] TMatrix_OrigToPersp, ref double[,] TMatrix_PerspToOrig, ref int MinX, ref int MinY, ref int MaxX, ref int MaxY, double[,] TMatrix_OrigToZoom)
        {
            // The corners are first taken into zoom-box coordinates, so the matrices and bounds
            // belong to the zoom frame.
            MakePerspective(Picture.Size, TransformPointList_OrigToZoom(Fig.Points, TMatrix_OrigToZoom), Fig, sw, ref TMatrix_OrigToPersp, ref TMatrix_PerspToOrig, ref MinX, ref MinY, ref MaxX, ref MaxY);
        }

        private static void MakePerspective(Size PictureSize, List<Point> P, MeasureObject Fig, StreamWriter sw, ref double[,] TMatrix_OrigToPersp, ref double[,] TMatrix_PerspToOrig, ref int MinX, ref int MinY, ref int MaxX, ref int MaxY)
        {
            // The target rectangle keeps the pixel area that Fig.CalculateGreenArea gives for the
            // corners P.
            double area = Fig.CalculateGreenArea(P);
            // Here w·h equals the area and w/h equals Fig.Width/Fig.Height: an area of 20000 with
            // Width 2 and Height 1 gives w 200 and h 100. The signs follow the direction from
            // corner 0 to 1 and from 1 to 2, so the rectangle keeps the orientation of the
            // corners.
            double w = Math.Sqrt(area * Fig.Width / Fig.Height) * (P[1].X >= P[0].X ? 1 : -1);
            double h = Math.Sqrt(area * Fig.Height / Fig.Width) * (P[2].Y >= P[1].Y ? 1 : -1);
            // The target corners are in the same order as P. Corner 0 stays where it is, and the
            // rest form the rectangle from it.
            double[,] dst = { { P[0].X, P[0].Y }, { P[0].X + w, P[0].Y }, { P[0].X + w, P[0].Y + h }, { P[0].X, P[0].Y + h } };
            TMatrix_OrigToPersp = Homography(P, dst);
            // The warp needs the inverse, because each corrected pixel fetches its colour from the
            // original.
            TMatrix_PerspToOrig = Inverse(TMatrix_OrigToPersp);

            // Bounds of the corrected picture: its corners, kept within a margin of two picture
            // sizes around the reference, since corners near the horizon go far away.
            double margin = 2 * Math.Max(PictureSize.Width, PictureSize.Height);
            double minX = double.MaxValue, minY = double.MaxValue, maxX = double.MinValue, maxY = double.MinValue;
            foreach (Point c in new[] { new Point(0, 0), new Point(PictureSize.Width, 0), new Point(PictureSize.Width, PictureSize.Height), new Point(0, PictureSize.Height) })
            {
                double[,] M = TMatrix_OrigToPersp;
                double cw = M[2, 0] * c.X + M[2, 1] * c.Y + M[2, 2];
                // A weight of zero or less means the corner lies at or beyond the horizon and has
                // no finite image, so it becomes NaN.
                double x = cw > 0 ? (M[0, 0] * c.X + M[0, 1] * c.Y + M[0, 2]) / cw : double.NaN;
                double y = cw > 0 ? (M[1, 0] * c.X + M[1, 1] * c.Y + M[1, 2]) / cw : double.NaN;
                // A NaN corner pushes both the minimum and the maximum to the extremes, so the
                // margin clamp below decides that side.
                minX = Math.Min(minX, double.IsNaN(x) ? double.MinValue : x); maxX = Math.Max(maxX, double.IsNaN(x) ? double.MaxValue : x);
                minY = Math.Min(minY, double.IsNaN(y) ? double.MinValue : y); maxY = Math.Max(maxY, double.IsNaN(y) ? double.MaxValue : y);
            }
            // These are the bounds of the target rectangle itself, whatever the signs of w and h.
            double left = Math.Min(dst[0, 0], dst[2, 0]), top = Math.Min(dst[0, 1], dst[2, 1]);
            double right = Math.Max(dst[0, 0], dst[2, 0]), bottom = Math.Max(dst[0, 1], dst[2, 1]);
            // Each bound is the corners' reach clipped to the margin. For a 4000 x 3000 picture
            // the margin is 8000, so MinX is never below the rectangle's left edge minus 8000.
            MinX = (int)Math.Floor(Math.Max(minX, left - margin));
            MinY = (int)Math.Floor(Math.Max(minY, top - margin));
            MaxX = (int)Math.Ceiling(Math.Min(maxX, right + margin));
            MaxY = (int)Math.Ceiling(Math.Min(maxY, bottom + margin));

            if (sw != null)
            {
                // Cast<double> lists the 3 x 3 matrix row by row, from m00 to m22.
                sw.WriteLine("-- Perspective matrix: " + string.Join(" ", TMatrix_OrigToPersp.Cast<double>()) + " ; limits " + MinX + "," + MinY + " - " + MaxX + "," + MaxY);
                sw.Flush();
            }
        }

        // Solves the eight unknowns of the projective map Src[i] -> Dst[i] (m22 = 1).
        private static double[,] Homography(List<Point> Src, double[,] Dst)
        {
            // Each corner pair gives two rows of an 8 x 9 augmented system, taken from u·(h6·x +
            // h7·y + 1) = h0·x + h1·y + h2 and the same for v with h3..h5.
            double[,] A = new double[8, 9];
            for (int i = 0; i < 4; i++)
            {
                double x = Src[i].X, y = Src[i].Y, u = Dst[i, 0], v = Dst[i, 1];
                double[] r1 = { x, y, 1, 0, 0, 0, -u * x, -u * y, u };
                double[] r2 = { 0, 0, 0, x, y, 1, -v * x, -v * y, v };
                for (int j = 0; j < 9; j++)
                {
                    A[2 * i, j] = r1[j];
                    A[2 * i + 1, j] = r2[j];
                }
            }
            // Gauss-Jordan elimination with partial pivoting: the row with the largest entry in
            // column c is swapped up before column c is cleared from every other row.
            for (int c = 0; c < 8; c++)
            {
                int pivot = c;
                for (int r = c + 1; r < 8; r++)
                    if (Math.Abs(A[r, c]) > Math.Abs(A[pivot, c]))
                        pivot = r;
                for (int j = 0; j < 9; j++)
                {
                    double t = A[c, j]; A[c, j] = A[pivot, j]; A[pivot, j] = t;
                }
                for (int r = 0; r < 8; r++)
                {
                    if (r == c) continue;
                    // No three corners may lie on one line, or a pivot is zero and the result is
                    // not finite.
                    double f = A[r, c] / A[c, c];
                    for (int j = c; j < 9; j++)
                        A[r, j] -= f * A[c, j];
                }
            }
            double[] h = new double[8];
            // After elimination the left part is diagonal, so each unknown is its right-hand side
            // divided by its diagonal entry.
            for (int i = 0; i < 8; i++)
                h[i] = A[i, 8] / A[i, i];
            // The ninth entry is fixed at 1, which sets the scale of the projective matrix.
            return new double[,] { { h[0], h[1], h[2] }, { h[3], h[4], h[5] }, { h[6], h[7], 1 } };
        }

        private static double[,] Inverse(double[,] m)
        {
            // The inverse is the adjugate divided by the determinant, so m must be invertible.
            double det = m[0, 0] * (m[1, 1] * m[2, 2] - m[1, 2] * m[2, 1]) - m[0, 1] * (m[1, 0] * m[2, 2] - m[1, 2] * m[2, 0]) + m[0, 2] * (m[1, 0] * m[2, 1] - m[1, 1] * m[2, 0]);
            return new double[,] {
                { (m[1, 1] * m[2, 2] - m[1, 2] * m[2, 1]) / det, (m[0, 2] * m[2, 1] - m[0, 1] * m[2, 2]) / det, (m[0, 1] * m[1, 2] - m[0, 2] * m[1, 1]) / det },
                { (m[1, 2] * m[2, 0] - m[1, 0] * m[2, 2]) / det, (m[0, 0] * m[2, 2] - m[0, 2] * m[2, 0]) / det, (m[0, 2] * m[1, 0] - m[0, 0] * m[1, 2]) / det },
                { (m[1, 0] * m[2, 1] - m[1, 1] * m[2, 0]) / det, (m[0, 1] * m[2, 0] - m[0, 0] * m[2, 1]) / det, (m[0, 0] * m[1, 1] - m[0, 1] * m[1, 0]) / det } };
        }

        /// <summary>
        /// The corrected picture: each of its pixels is fetched from the original through the
        /// perspective-to-original matrix; pixels that fall outside the original stay white.
        /// </summary>
        public static Bitmap MakePerspectivePicture(Bitmap Picture, double[,] TMatrix_PerspToOrig, MeasureObject Fig, int MinX, int MinY, int MaxX, int MaxY)
        {
            return WarpPicture(Picture, TMatrix_PerspToOrig, MinX, MinY, MaxX - MinX, MaxY - MinY, 1.0);
        }

        /// <summary>
        /// As MakePerspectivePicture, but a picture of more than MaxPerspPixels is made smaller;
        /// IsBigPersp then tells so, and the two matrices scale between the big and small picture.
        /// </summary>
        public static Bitmap MakePerspectivePicture2(Bitmap Picture, double[,] TMatrix_PerspToOrig, MeasureObject Fig, int MinX, int MinY, int MaxX, int MaxY, ref bool IsBigPersp, ref double[,] TMatrix_BigToSmallPersp, ref double[,] TMatrix_SmallToBigPersp)
        {
            double pixels = (double)(MaxX - MinX) * (MaxY - MinY);
            // s keeps the pixel count near MaxPerspPixels without changing the aspect. For
            // example, 4096 x 4096 is 16777216 pixels, four times the limit, so s is 0.5 and the
            // picture becomes 2048 x 2048.
            double s = pixels > MaxPerspPixels ? Math.Sqrt(MaxPerspPixels / pixels) : 1.0;
            IsBigPersp = s < 1.0;
            // When s is 1, both matrices are the identity and IsBigPersp is false.
            TMatrix_BigToSmallPersp = new double[,] { { s, 0, 0 }, { 0, s, 0 }, { 0, 0, 1 } };
            TMatrix_SmallToBigPersp = new double[,] { { 1 / s, 0, 0 }, { 0, 1 / s, 0 }, { 0, 0, 1 } };
            return WarpPicture(Picture, TMatrix_PerspToOrig, MinX, MinY, Math.Max(1, (int)((MaxX - MinX) * s)), Math.Max(1, (int)((MaxY - MinY) * s)), s);
        }

        private static Bitmap WarpPicture(Bitmap Picture, double[,] M, int MinX, int MinY, int W, int H, double s)
        {
            // Works on a copy, so the caller's bitmap is never locked; LockBits hands both bitmaps
            // over as 32-bit ARGB.
            Bitmap src = new Bitmap(Picture);
            Bitmap dst = new Bitmap(W, H, PixelFormat.Format32bppArgb);
            BitmapData sd = src.LockBits(new Rectangle(0, 0, src.Width, src.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            BitmapData dd = dst.LockBits(new Rectangle(0, 0, W, H), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            // Rows are addressed through Stride / 4 ints, which covers any row padding.
            int[] sp = new int[sd.Stride / 4 * src.Height];
            int[] dp = new int[dd.Stride / 4 * H];
            System.Runtime.InteropServices.Marshal.Copy(sd.Scan0, sp, 0, sp.Length);
            int white = Color.White.ToArgb();
            for (int v = 0; v < H; v++)
            {
                for (int u = 0; u < W; u++)
                {
                    // Pixel (u, v) of the possibly reduced picture is scaled back by 1/s and
                    // offset into the corrected frame. With s 0.5, u 10 becomes x = MinX + 20.
                    double x = u / s + MinX, y = v / s + MinY;
                    double w = M[2, 0] * x + M[2, 1] * y + M[2, 2];
                    // Floor picks the source pixel that contains the point: nearest sampling, with
                    // no blending.
                    int ox = (int)Math.Floor((M[0, 0] * x + M[0, 1] * y + M[0, 2]) / w);
                    int oy = (int)Math.Floor((M[1, 0] * x + M[1, 1] * y + M[1, 2]) / w);
                    // Points whose weight is zero or less lie beyond the horizon and turn white,
                    // as do points off the original.
                    dp[v * dd.Stride / 4 + u] = (w > 0 && ox >= 0 && oy >= 0 && ox < src.Width && oy < src.Height) ? sp[oy * sd.Stride / 4 + ox] : white;
                }
            }
            System.Runtime.InteropServices.Marshal.Copy(dp, 0, dd.Scan0, dp.Length);
            // Both bitmaps are unlocked after the copy back; only the temporary copy is disposed,
            // and the result goes to the caller.
            src.UnlockBits(sd);
            dst.UnlockBits(dd);
            src.Dispose();
            return dst;
        }
        #endregion

        #region Geometry
        // Even-odd rule: a horizontal ray from (X, Y) crosses the outline an odd number of times.
        public static bool PointInPoly(List<Point> Poly, int X, int Y)
        {
            bool inside = false;
            // j trails i, so each edge, including the one from the last vertex back to the first,
            // is tested once. An empty polygon gives false.
            for (int i = 0, j = Poly.Count - 1; i < Poly.Count; j = i++)
            {
                // An edge counts only when it spans Y. This also skips horizontal edges, so the
                // division never has a zero divisor; the crossing's X is then compared with X.
                if ((Poly[i].Y > Y) != (Poly[j].Y > Y) &&
                    X < (double)(Poly[j].X - Poly[i].X) * (Y - Poly[i].Y) / (Poly[j].Y - Poly[i].Y) + Poly[i].X)
                    inside = !inside;
            }
            return inside;
        }

        // HalfWidth and HalfHeight are the horizontal and vertical semi-axes.
        public static bool PointInEllipse(Point Center, double HalfWidth, double HalfHeight, Point P)
        {
            // Normalises by the semi-axes. For centre (0,0), semi-axes 10 and 5 and P (6,3), the
            // sum is 0.36 + 0.36 = 0.72, so P is inside.
            double dx = (P.X - Center.X) / HalfWidth, dy = (P.Y - Center.Y) / HalfHeight;
            return dx * dx + dy * dy <= 1.0;
        }

        // Orders the points by angle around their centre, clockwise on the screen.
        public static void SortPointsClockwise(ref List<Point> L)
        {
            // Enumerable.Average throws on an empty list, so L needs at least one point.
            double cx = L.Average(p => p.X), cy = L.Average(p => p.Y);
            // With Y growing downwards, rising Atan2 angles run clockwise on screen, starting to
            // the left of the centre.
            L = L.OrderBy(p => Math.Atan2(p.Y - cy, p.X - cx)).ToList();
        }

        // Touching points (within 2 pixels of a member) merge into one, at their centre.
        public static List<Point> DeleteClosePoints(List<Point> L)
        {
            List<List<Point>> groups = new List<List<Point>>();
            foreach (Point p in L)
            {
                // A point joins the first group that has any member within 2 px on both axes.
                // Groups are never joined together, so a point close to two groups goes to the
                // earlier one. For (0,0), (2,1), (4,2) the chain makes one group centred at (2,1).
                List<Point> g = groups.FirstOrDefault(gr => gr.Any(q => Math.Abs(q.X - p.X) <= 2 && Math.Abs(q.Y - p.Y) <= 2));
                if (g == null)
                    groups.Add(new List<Point> { p });
                else
                    g.Add(p);
            }
            return groups.Select(g => new Point((int)Math.Round(g.Average(p => p.X)), (int)Math.Round(g.Average(p => p.Y)))).ToList();
        }
        #endregion

        #region Pictures
        public static void PaintPointList(Graphics g, List<Point> L, Color C)
        {
            // Each point is drawn as a 4 px circle centred on it. With two or more points, the
            // outline is closed from the last point back to the first.
            Pen pn = new Pen(C, 2);
            foreach (Point p in L)
                g.DrawEllipse(pn, p.X - 2, p.Y - 2, 4, 4);
            if (L.Count > 1)
                g.DrawPolygon(pn, L.ToArray());
            pn.Dispose();
        }

        public static Bitmap ResizeImage(Bitmap Picture, Size NewSize)
        {
            return Resize(Picture, NewSize, InterpolationMode.HighQualityBicubic);
        }

        // The zoom shows the pixels as blocks, so the picture is not smoothed.
        public static Bitmap ResizeImage_ForZoom(Bitmap Picture, Size NewSize)
        {
            return Resize(Picture, NewSize, InterpolationMode.NearestNeighbor);
        }

        private static Bitmap Resize(Bitmap Picture, Size NewSize, InterpolationMode Mode)
        {
            Bitmap b = new Bitmap(NewSize.Width, NewSize.Height);
            using (Graphics g = Graphics.FromImage(b))
            {
                g.InterpolationMode = Mode;
                // Half offset samples at pixel centres, so the picture is not shifted by half a
                // pixel.
                g.PixelOffsetMode = PixelOffsetMode.Half;
                g.DrawImage(Picture, 0, 0, NewSize.Width, NewSize.Height);
            }
            return b;
        }

        // Rotates about the centre onto a canvas that holds the whole turned picture.
        public static Bitmap RotateImage2(Bitmap Picture, float Angle, Color Background)
        {
            double r = Angle * Math.PI / 180.0;
            double cos = Math.Abs(Math.Cos(r)), sin = Math.Abs(Math.Sin(r));
            // The canvas is the bounding box of the turned picture, W·|cos| + H·|sin| wide. A 400
            // x 300 picture at 90° gives 300 x 400, and at 45° about 495 x 495.
            Bitmap b = new Bitmap((int)Math.Round(Picture.Width * cos + Picture.Height * sin), (int)Math.Round(Picture.Width * sin + Picture.Height * cos));
            using (Graphics g = Graphics.FromImage(b))
            {
                g.Clear(Background);
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                // GDI+ applies the last transform first: the picture is centred on the origin,
                // then turned, then moved to the canvas centre.
                g.TranslateTransform(b.Width / 2f, b.Height / 2f);
                g.RotateTransform(Angle);
                g.TranslateTransform(-Picture.Width / 2f, -Picture.Height / 2f);
                g.DrawImage(Picture, 0, 0, Picture.Width, Picture.Height);
            }
            return b;
        }

        // The part of the picture inside the frame.
        public static Bitmap GetImageFromRectangle(FigureRectangleClass Frame, Bitmap Picture)
        {
            // The frame's limits are worked out first, and the rectangle is clipped to the picture
            // before the copy.
            Frame.CalculateLimitedPoints();
            Rectangle r = Rectangle.Intersect(new Rectangle(Frame.LeftX, Frame.TopY, Frame.RightX - Frame.LeftX, Frame.BottomY - Frame.TopY), new Rectangle(Point.Empty, Picture.Size));
            return Picture.Clone(r, Picture.PixelFormat);
        }

        // Reads the file into memory, so the file is not kept locked.
        public static Image NonLockingOpen(string FileName)
        {
            // Copying into a new Bitmap lets the stream close, because an image read from a stream
            // needs that stream for its whole life.
            using (MemoryStream ms = new MemoryStream(File.ReadAllBytes(FileName)))
            using (Image img = Image.FromStream(ms))
                return new Bitmap(img);
        }

        // Encodes in memory first, so the picture's own source file can be overwritten.
        public static void NonLockingSave(Bitmap Picture, string FileName, ImageFormat Format)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                Picture.Save(ms, Format);
                File.WriteAllBytes(FileName, ms.ToArray());
            }
        }

        public static void NonLockingSave_encoder(Bitmap Picture, string FileName, ImageFormat Format, EncoderParameter Parameter)
        {
            // First throws InvalidOperationException when no installed encoder matches the format.
            ImageCodecInfo codec = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == Format.Guid);
            using (EncoderParameters ps = new EncoderParameters(1))
            using (MemoryStream ms = new MemoryStream())
            {
                ps.Param[0] = Parameter;
                Picture.Save(ms, codec, ps);
                File.WriteAllBytes(FileName, ms.ToArray());
            }
        }
        #endregion

        #region Cursors and dialogs
        /// <summary>
        /// Cursor from a picture, with the hot spot at (X, Y): the picture is written as a
        /// 32-bit .cur image in memory, transparent pixels masked out.
        /// </summary>
        public static Cursor CreateCursor(Bitmap Picture, int X, int Y)
        {
            // Mask rows are padded to 32 bits, so a picture 32 px wide gives 4 bytes per row. size
            // is the image data after the directory: a 40-byte header, W·H·4 colour bytes and the
            // mask, which comes to 4264 bytes for 32 x 32.
            int W = Picture.Width, H = Picture.Height, maskStride = (W + 31) / 32 * 4;
            int size = 40 + W * H * 4 + maskStride * H;
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            // These are the cursor file header (type 2, one image) and its directory entry with
            // the hot spot, the data size and the offset 22, which is the 6-byte header plus the
            // 16-byte entry.
            bw.Write((short)0); bw.Write((short)2); bw.Write((short)1);
            bw.Write((byte)W); bw.Write((byte)H); bw.Write((short)0);
            bw.Write((short)X); bw.Write((short)Y); bw.Write(size); bw.Write(22);
            // In the bitmap info header the height is doubled, because the colour rows and the
            // mask rows follow one another.
            bw.Write(40); bw.Write(W); bw.Write(H * 2); bw.Write((short)1); bw.Write((short)32);
            bw.Write(0); bw.Write(size - 40); bw.Write(0); bw.Write(0); bw.Write(0); bw.Write(0);
            // Rows go bottom-up as in a DIB, and ToArgb written little-endian lays the bytes down
            // as B, G, R, A.
            for (int y = H - 1; y >= 0; y--)
                for (int x = 0; x < W; x++)
                    bw.Write(Picture.GetPixel(x, y).ToArgb());
            // A set mask bit, most significant bit first, marks a fully transparent pixel.
            for (int y = H - 1; y >= 0; y--)
            {
                byte[] row = new byte[maskStride];
                for (int x = 0; x < W; x++)
                    if (Picture.GetPixel(x, y).A == 0)
                        row[x / 8] |= (byte)(0x80 >> (x % 8));
                bw.Write(row);
            }
            ms.Position = 0;
            return new Cursor(ms);
        }

        public static Cursor CreateHandCursorFromResource(string ResourceName)
        {
            using (Stream s = typeof(Utils).Assembly.GetManifestResourceStream(ResourceName))
            using (Bitmap bm = new Bitmap(s))
                return CreateCursor(bm, bm.Width / 2, bm.Height / 2);
        }

        // Screen place for a dialog of size W x H next to the figure's bottom-right corner,
        // kept inside the panel.
        public static Point DimensionFormLocation(Panel panel, PictureBoxExtended pb, MeasureObject Fig, int W, int H)
        {
            return FormLocation(panel, pb, new Point(Fig.RightX, Fig.BottomY), W, H);
        }

        public static Point DimentionFormLocation_Zoom(Panel panel, PictureBox pb, MeasureFigure Fig, int W, int H, double[,] TMatrix_OrigToZoom)
        {
            // The figure's corner is taken into the zoom box first.
            return FormLocation(panel, pb, TransformPoint_OrigToZoom(new Point(Fig.RightX, Fig.BottomY), TMatrix_OrigToZoom), W, H);
        }

        private static Point FormLocation(Panel panel, PictureBox pb, Point P, int W, int H)
        {
            Point s = pb.PointToScreen(P);
            Rectangle area = panel.RectangleToScreen(panel.ClientRectangle);
            // Clamps the position so the W x H dialog stays inside the panel. With a panel from 0
            // to 800 and W 300, a corner at 700 gives 500. A dialog larger than the panel lands at
            // the panel's left or top edge.
            return new Point(Math.Max(area.Left, Math.Min(s.X, area.Right - W)), Math.Max(area.Top, Math.Min(s.Y, area.Bottom - H)));
        }
        #endregion
    }
}
