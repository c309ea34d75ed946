using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace TORDAFEN
{
    /// <summary>
    /// Splits the perspective picture inside the measured area into regions of similar colour
    /// (mean-shift filtering, then grouping of neighbours of close colour), and the neighbourhood
    /// tests that PictureRegions uses on the label grid. In the grid the row is Y and the column
    /// is X, and 0 marks a pixel outside the measured area.
    /// </summary>
    public static class SegmentationAlgorithm
    {
        /// <summary>
        /// Offsets of the 3×3 window around the pixel that lie inside Matrix, (0,0) included. X is
        /// the row offset and Y the column offset, as PictureRegions.FindRegionBoundaryOfOnePoint
        /// reads them.
        /// </summary>
        public static Point[] PointsAround(List<List<int>> Matrix, int RowIndex, int CollIndex)
        {
            List<Point> around = new List<Point>();
            for (int k = -1; k <= 1; k++)
            {
                for (int o = -1; o <= 1; o++)
                {
                    if (RowIndex + k >= 0 && RowIndex + k < Matrix.Count && CollIndex + o >= 0 && CollIndex + o < Matrix[RowIndex + k].Count)
                    {
                        around.Add(new Point(k, o));
                    }
                }
            }
            return around.ToArray();
        }

        /// <summary>
        /// A pixel is on the boundary of its region when one of its eight neighbours has another
        /// label, or when it lies on the edge of the grid.
        /// </summary>
        public static bool IfBoundaryPoint(List<List<int>> Matrix, int RowIndex, int CollIndex)
        {
            Point[] around = PointsAround(Matrix, RowIndex, CollIndex);
            if (around.Length < 9)
            {
                return true;
            }
            foreach (Point p in around)
            {
                if (Matrix[RowIndex + p.X][CollIndex + p.Y] != Matrix[RowIndex][CollIndex])
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Segments PerspPicture inside the polygon PRegions.Limits (perspective coordinates, the
        /// same as the picture's pixels) and fills SegmMatrix with the labels 1..N and PRegions
        /// with the regions. PerspPicture is rebuilt from OriginalPicture when it was discarded.
        /// Progress goes from 10 to 95; a cancel sets e.Cancel and returns.
        /// </summary>
        public static void CreateRegionsFromPicture_ParamMask_PW(
            Bitmap OriginalPicture,
            ref Bitmap PerspPicture,
            double[,] TMatrix_OrigToPersp,
            double[,] TMatrix_PerspToOrig,
            int MinX,
            int MinY,
            int MaxX,
            int MaxY,
            BaundwidthParameters Baundwidth,
            ref List<List<int>> SegmMatrix,
            PictureRegions PRegions,
            fmProgress m_fmProgress,
            DoWorkEventArgs e
            )
        {
            int x, y;
            if (PerspPicture == null)
            {
                PerspPicture = new Bitmap(MaxX - MinX, MaxY - MinY);
                for (y = 0; y < PerspPicture.Height; y++)
                {
                    for (x = 0; x < PerspPicture.Width; x++)
                    {
                        Point o = Utils.TransformPointWithMatrix(new Point(x + MinX, y + MinY), TMatrix_PerspToOrig);
                        if (o.X >= 0 && o.Y >= 0 && o.X < OriginalPicture.Width && o.Y < OriginalPicture.Height)
                        {
                            PerspPicture.SetPixel(x, y, OriginalPicture.GetPixel(o.X, o.Y));
                        }
                    }
                }
            }

            // ------------------------------------------------------------------------------------
            // PIXELS AND MASK

            int w = PerspPicture.Width, h = PerspPicture.Height;
            int[] argb = new int[w * h];
            BitmapData data = PerspPicture.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            for (y = 0; y < h; y++)
            {
                Marshal.Copy(data.Scan0 + y * data.Stride, argb, y * w, w);
            }
            PerspPicture.UnlockBits(data);

            double[] color = new double[w * h * 3];
            for (int i = 0; i < w * h; i++)
            {
                color[3 * i] = (argb[i] >> 16) & 255;
                color[3 * i + 1] = (argb[i] >> 8) & 255;
                color[3 * i + 2] = argb[i] & 255;
            }

            // The mask is scanned half-open, as RestoreRegionsFromMatrix reads it.
            RegionLimits L = PRegions.Limits;
            L.LimitsRect();
            bool[] mask = new bool[w * h];
            for (y = L.TopY; y < L.BottomY; y++)
            {
                for (x = L.LeftX; x < L.RightX; x++)
                {
                    mask[y * w + x] = Utils.PointInPoly(L.Points, x, y);
                }
            }

            // ------------------------------------------------------------------------------------
            // MEAN-SHIFT FILTERING: each pixel moves to the mean of the pixels within the spatial
            // and the colour bandwidth until it settles, and takes the colour it settles on.

            int hs = Baundwidth.SpatialBandwidth;
            double hr2 = Baundwidth.ColorBandwidth * Baundwidth.ColorBandwidth;
            double[] filtered = new double[w * h * 3];
            for (y = L.TopY; y < L.BottomY; y++)
            {
                for (x = L.LeftX; x < L.RightX; x++)
                {
                    if (!mask[y * w + x]) continue;
                    double cx = x, cy = y;
                    double r = color[3 * (y * w + x)], g = color[3 * (y * w + x) + 1], b = color[3 * (y * w + x) + 2];
                    for (int it = 0; it < 5; it++)
                    {
                        double sx = 0, sy = 0, sr = 0, sg = 0, sb = 0;
                        int n = 0;
                        int x0 = (int)Math.Round(cx), y0 = (int)Math.Round(cy);
                        for (int qy = Math.Max(y0 - hs, 0); qy <= Math.Min(y0 + hs, h - 1); qy++)
                        {
                            for (int qx = Math.Max(x0 - hs, 0); qx <= Math.Min(x0 + hs, w - 1); qx++)
                            {
                                int q = qy * w + qx;
                                if (!mask[q]) continue;
                                double dr = color[3 * q] - r, dg = color[3 * q + 1] - g, db = color[3 * q + 2] - b;
                                if (dr * dr + dg * dg + db * db <= hr2)
                                {
                                    sx += qx; sy += qy; sr += color[3 * q]; sg += color[3 * q + 1]; sb += color[3 * q + 2];
                                    n++;
                                }
                            }
                        }
                        if (n == 0) break;
                        double shift = (sx / n - cx) * (sx / n - cx) + (sy / n - cy) * (sy / n - cy) + (sr / n - r) * (sr / n - r) + (sg / n - g) * (sg / n - g) + (sb / n - b) * (sb / n - b);
                        cx = sx / n; cy = sy / n; r = sr / n; g = sg / n; b = sb / n;
                        if (shift < 0.25) break;
                    }
                    filtered[3 * (y * w + x)] = r;
                    filtered[3 * (y * w + x) + 1] = g;
                    filtered[3 * (y * w + x) + 2] = b;
                }
                if (m_fmProgress.Cancel)
                {
                    e.Cancel = true;
                    return;
                }
                m_fmProgress.StepTo(10 + 45 * (y - L.TopY + 1) / (L.BottomY - L.TopY));
            }

            // ------------------------------------------------------------------------------------
            // GROUPING: 8-connected neighbours whose filtered colours lie within the colour
            // bandwidth get one label; label - 1 indexes the pixel lists and colour sums.

            int[] label = new int[w * h];
            List<List<int>> pixels = new List<List<int>>();
            List<double[]> sums = new List<double[]>();
            Stack<int> stack = new Stack<int>();
            for (int i = 0; i < w * h; i++)
            {
                if (!mask[i] || label[i] != 0) continue;
                List<int> region = new List<int>();
                double[] sum = new double[3];
                label[i] = pixels.Count + 1;
                stack.Push(i);
                while (stack.Count > 0)
                {
                    int p = stack.Pop();
                    region.Add(p);
                    for (int c = 0; c < 3; c++) sum[c] += filtered[3 * p + c];
                    foreach (int q in Neighbours(p, w, h))
                    {
                        if (mask[q] && label[q] == 0 && ColorDistance2(filtered, p, filtered, q) <= hr2)
                        {
                            label[q] = label[i];
                            stack.Push(q);
                        }
                    }
                }
                pixels.Add(region);
                sums.Add(sum);
            }

            // A region smaller than MinRegionSize joins the neighbouring region of the closest
            // mean colour, until none is left that has a neighbour.
            bool merged = true;
            while (merged)
            {
                merged = false;
                for (int l = 0; l < pixels.Count; l++)
                {
                    if (pixels[l].Count == 0 || pixels[l].Count >= Baundwidth.MinRegionSize) continue;
                    double[] mean = { sums[l][0] / pixels[l].Count, sums[l][1] / pixels[l].Count, sums[l][2] / pixels[l].Count };
                    int best = -1;
                    double bestDistance = double.MaxValue;
                    foreach (int p in pixels[l])
                    {
                        foreach (int q in Neighbours(p, w, h))
                        {
                            int m = label[q] - 1;
                            if (m < 0 || m == l) continue;
                            double[] other = { sums[m][0] / pixels[m].Count, sums[m][1] / pixels[m].Count, sums[m][2] / pixels[m].Count };
                            double d = ColorDistance2(mean, 0, other, 0);
                            if (d < bestDistance)
                            {
                                bestDistance = d;
                                best = m;
                            }
                        }
                    }
                    if (best == -1) continue;
                    foreach (int p in pixels[l]) label[p] = best + 1;
                    pixels[best].AddRange(pixels[l]);
                    for (int c = 0; c < 3; c++) sums[best][c] += sums[l][c];
                    pixels[l].Clear();
                    merged = true;
                }
            }

            // ------------------------------------------------------------------------------------
            // LABELS 1..N IN THE GRID, THEN THE REGIONS

            int[] number = new int[pixels.Count + 1];
            int next = 1;
            SegmMatrix = new List<List<int>>();
            for (y = 0; y < h; y++)
            {
                List<int> row = new List<int>(w);
                for (x = 0; x < w; x++)
                {
                    int l = label[y * w + x];
                    if (l != 0 && number[l] == 0) number[l] = next++;
                    row.Add(number[l]);
                }
                SegmMatrix.Add(row);
            }

            if (m_fmProgress.Cancel)
            {
                e.Cancel = true;
                return;
            }
            int stepPW = 65;
            m_fmProgress.StepTo(stepPW);
            PRegions.RestoreRegionsFromMatrix(SegmMatrix, PerspPicture, OriginalPicture, ref stepPW, m_fmProgress, e);
        }

        private static IEnumerable<int> Neighbours(int p, int w, int h)
        {
            int px = p % w, py = p / w;
            for (int qy = Math.Max(py - 1, 0); qy <= Math.Min(py + 1, h - 1); qy++)
            {
                for (int qx = Math.Max(px - 1, 0); qx <= Math.Min(px + 1, w - 1); qx++)
                {
                    if (qx != px || qy != py) yield return qy * w + qx;
                }
            }
        }

        private static double ColorDistance2(double[] a, int i, double[] b, int j)
        {
            double d0 = a[3 * i] - b[3 * j], d1 = a[3 * i + 1] - b[3 * j + 1], d2 = a[3 * i + 2] - b[3 * j + 2];
            return d0 * d0 + d1 * d1 + d2 * d2;
        }
    }
}
