/*
 * Builds a 40 × 20 picture of a red and a blue block with a small green speck and segments it
 * inside a rectangular mask, with a progress object and DoWorkEventArgs that can cancel the run.
 * The checks cover the regions found, their pixel counts and outlines, click lookup and
 * activation, cancellation, and splitting a region. Segment is shared by all three tests, and its
 * out matrix is the label grid that a split later rewrites.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Xunit;

namespace TORDAFEN.Tests
{
    public class SegmentationTests
    {
        // A red block (columns 0-11) and a blue block (12-39) with a 2×2 green speck; the mask
        // is the rectangle (2,2)-(38,18), or the edge given, added as AutomaticSegmentation adds
        // the area's points.
        private static PictureRegions Segment(bool cancel, out DoWorkEventArgs e, out List<List<int>> matrix, int edge = 2)
        {
            Bitmap picture = new Bitmap(40, 20);
            for (int y = 0; y < 20; y++)
                for (int x = 0; x < 40; x++)
                    picture.SetPixel(x, y, x < 12 ? Color.Red : Color.Blue);
            for (int y = 9; y < 11; y++)
                for (int x = 25; x < 27; x++)
                    picture.SetPixel(x, y, Color.Lime);
            PictureRegions regions = new PictureRegions(Color.Yellow);
            regions.Limits.AddPoint(edge, edge);
            regions.Limits.AddPoint(40 - edge, edge);
            regions.Limits.AddPoint(40 - edge, 20 - edge);
            regions.Limits.AddPoint(edge, 20 - edge);
            fmProgress progress = new fmProgress();
            // The cancel flag is set before the run starts, so the cancel test expects e.Cancel
            // set and no regions at all.
            progress.Cancel = cancel;
            e = new DoWorkEventArgs(null);
            matrix = new List<List<int>>();
            // The first argument is a copy of the picture, while the picture itself goes by ref.
            SegmentationAlgorithm.CreateRegionsFromPicture_ParamMask_PW(new Bitmap(picture), ref picture, null, null,
                0, 0, 40, 20, new BaundwidthParameters(), ref matrix, regions, progress, e);
            return regions;
        }

        [Fact]
        public void TwoColourBlocksGiveTwoRegionsAndAClickFindsItsBlock()
        {
            PictureRegions regions = Segment(false, out DoWorkEventArgs e, out List<List<int>> matrix);

            Assert.False(e.Cancel);
            Assert.Equal(2, regions.RegionList.Count);
            int red = regions.GetIndexRegionByPoint(new Point(5, 5));
            int blue = regions.ActivateRegionByPoint(new Point(26, 10));
            // With edge 2, red covers columns 2–11 and rows 2–17, giving 10 × 16. Blue covers
            // columns 12–37, giving 26 × 16, so the speck's four pixels count as blue and a click
            // on the speck returns blue.
            Assert.Equal(10 * 16, regions.RegionList[red].PixelsCount());
            Assert.Equal(26 * 16, regions.RegionList[blue].PixelsCount());
            Assert.Equal(new List<int> { blue }, regions.IndexsOfActivateRegions());
            // The red block's outline is its boundary; outside the mask the grid holds 0.
            Assert.Equal(2 * 10 + 2 * 16 - 4, regions.RegionList[red].BoundaryPoints.Count);
            // Index 1 is below the edge of 2 on either axis, so this cell is outside the mask.
            Assert.Equal(0, matrix[1][5]);
        }

        [Fact]
        public void CancelStopsTheRunWithoutRegions()
        {
            PictureRegions regions = Segment(true, out DoWorkEventArgs e, out List<List<int>> matrix);

            Assert.True(e.Cancel);
            Assert.Empty(regions.RegionList);
        }

        [Fact]
        public void SplittingARegionOnThePictureEdgeRelabelsAllOfIt()
        {
            // Edge 0 makes the mask the whole picture, so the red region touches the picture edge
            // at (0,0).
            PictureRegions regions = Segment(false, out DoWorkEventArgs e, out List<List<int>> matrix, 0);
            Region red = regions.RegionList[regions.GetIndexRegionByPoint(new Point(0, 0))];
            int old = matrix[0][0];
            int pixels = red.PixelsCount();
            int step = 0;
            Bitmap picture = new Bitmap(40, 20);
            // A blank 40 × 20 bitmap is passed as both pictures, and the step counter is shared by
            // ref.
            regions.SplitRegions(red.ID, ref matrix, picture, picture, ref step, new fmProgress(), e);

            // No cell may keep the old label, yet the region at (0,0) must keep every pixel.
            Assert.DoesNotContain(matrix, row => row.Contains(old));
            Assert.Equal(pixels, regions.RegionList[regions.GetIndexRegionByPoint(new Point(0, 0))].PixelsCount());
        }
    }
}
