/*
 * Drives the zoom view and the perspective preview of the measuring form, and switches menu and
 * toolbar items on and off as the workflow moves between stages. The zoom level lives in IncSize:
 * a positive value multiplies the picture size and a negative one divides by its magnitude. ZoomIn
 * and ZoomOut step IncSize, check the resulting size against limits and then call ChangeIncZoom.
 * ChangeIncZoom recomputes ZoomImageSize and ZoomRectSize, sets the scrollbars, derives
 * ZoomRect_OrigImage (the visible part of the original picture), rebuilds the original-to-zoom
 * matrices and repaints. The perspective preview copies PerspPicture, draws the overlays of the
 * current view direction on it and centres the resized result in its panel, while
 * requestUserAttentionForSaving asks before discarding unsaved results.
 */
using System;
using System.Drawing;

namespace TORDAFEN
{
    public partial class StandardForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Builds the perspective preview. Each overlay that is non-null and non-empty is drawn
        /// onto a copy of PerspPicture using TMatrix_OrigToPersp, the picture's minimum X/Y offsets
        /// and, through IsBigPersp, TMatrix_BigToSmallPersp. The image in the picture box is then
        /// replaced by a resized copy, and the box is centred in panelPerspective. Null or empty
        /// overlays are skipped, so any combination of them can be passed.
        /// </summary>
        private void PaintPerspZoomImage(ref MeasureObject fo, ref MeasureArea fa, ref MeasureRemArea aR, ref MeasureLineList fll, ref PictureRegions r)
        {
            System.Drawing.Size bSize = System.Drawing.Size.Empty;
            // Target size follows the IncSize convention: positive multiplies and negative divides
            // by the magnitude. For a 1200x900 picture, 2 gives 2400x1800 and -2 gives 600x450.
            // When IncSize_Persp is exactly zero, bSize stays Size.Empty.
            if (IncSize_Persp > 0)
            {
                bSize = new System.Drawing.Size(Convert.ToInt32(Math.Round(PerspPicture.Width * IncSize_Persp)), Convert.ToInt32(Math.Round(PerspPicture.Height * IncSize_Persp)));
            }
            else if (IncSize_Persp < 0)
            {
                bSize = new System.Drawing.Size(Convert.ToInt32(Math.Round(PerspPicture.Width / Math.Abs(IncSize_Persp))), Convert.ToInt32(Math.Round(PerspPicture.Height / Math.Abs(IncSize_Persp))));
            }
            // Overlays go onto a copy, so PerspPicture itself stays free of drawings and can be
            // redrawn later with a different set.
            System.Drawing.Bitmap b = new System.Drawing.Bitmap(PerspPicture);
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(b);
            if (fo != null && fo.Points.Count > 0)
            {
                fo.TransfPaint(g, TMatrix_OrigToPersp, MinX_PerspPicture, MinY_PerspPicture, IsBigPersp, TMatrix_BigToSmallPersp);
            }
            if (fa != null && fa.Points.Count > 0)
            {
                fa.TransfPaint(g, TMatrix_OrigToPersp, MinX_PerspPicture, MinY_PerspPicture, IsBigPersp, TMatrix_BigToSmallPersp);
            }
            if (aR != null && aR.AreaList.Count > 0)
            {
                aR.TransfPaint(g, TMatrix_OrigToPersp, MinX_PerspPicture, MinY_PerspPicture, IsBigPersp, TMatrix_BigToSmallPersp);
            }
            if (fll != null && fll.FigureList.Count > 0)
            {
                fll.TransfPaint(g, TMatrix_OrigToPersp, MinX_PerspPicture, MinY_PerspPicture, IsBigPersp, TMatrix_BigToSmallPersp);
            }
            // Regions are drawn with PaintActiveRegions and get none of the perspective matrices
            // that the other overlays receive.
            if (r != null && r.RegionList.Count > 0)
            {
                r.PaintActiveRegions(g);
            }
            g.Dispose();
            // The old image is disposed before being replaced, so repeated repaints do not keep
            // earlier bitmaps alive.
            if (pictureBoxPerspective.Image != null)
            {
                pictureBoxPerspective.Image.Dispose();
            }
            pictureBoxPerspective.Image = Utils.ResizeImage(b, bSize);
            b.Dispose();
            // Offsets centre the box when it is smaller than the panel's client area and stay 0
            // otherwise. Example: panel width 1000 and box width 600 give HOffSet = 500 - 300 =
            // 200.
            int HOffSet = 0;
            int VOffSet = 0;
            if (this.pictureBoxPerspective.Width < this.panelPerspective.ClientSize.Width)
            {
                HOffSet = panelPerspective.Width / 2 - pictureBoxPerspective.Width / 2;
            }
            if (this.pictureBoxPerspective.Height < this.panelPerspective.ClientSize.Height)
            {
                VOffSet = panelPerspective.Height / 2 - pictureBoxPerspective.Height / 2;
            }
            System.Drawing.Point pictureBoxParentLoc = pictureBoxPerspective.Location;
            // An axis is only repositioned while its coordinate is non-negative; a negative X or Y
            // is left unchanged.
            if (pictureBoxParentLoc.X >= 0)
            {
                pictureBoxPerspective.Location = new System.Drawing.Point(HOffSet, pictureBoxPerspective.Top);
            }
            if (pictureBoxPerspective.Location.Y >= 0)
            {
                pictureBoxPerspective.Location = new System.Drawing.Point(pictureBoxPerspective.Left, VOffSet);
            }
        }

        /// <summary>
        /// Selects the overlay set that belongs to CurrentViewType; PRegions is shared by every
        /// direction. ViewType.All repaints nothing here.
        /// </summary>
        private void PaintPerspZoomImage()
        {
            switch (CurrentViewType)
            {
                case ViewType.None:
                    PaintPerspZoomImage(ref FObject, ref FArea, ref FAreaRem, ref FLineList, ref PRegions);
                    break;
                case ViewType.North:
                    PaintPerspZoomImage(ref FObjectN, ref FAreaN, ref FAreaRemN, ref FLineListN, ref PRegions);
                    break;
                case ViewType.South:
                    PaintPerspZoomImage(ref FObjectS, ref FAreaS, ref FAreaRemS, ref FLineListS, ref PRegions);
                    break;
                case ViewType.East:
                    PaintPerspZoomImage(ref FObjectE, ref FAreaE, ref FAreaRemE, ref FLineListE, ref PRegions);
                    break;
                case ViewType.West:
                    PaintPerspZoomImage(ref FObjectW, ref FAreaW, ref FAreaRemW, ref FLineListW, ref PRegions);
                    break;
                case ViewType.All:
                    break;
            }
        }

        /// <summary>
        /// Clears the results of every building part and the result grid, resets both selection
        /// indices to -2 and clears the unsaved-results flag.
        /// </summary>
        private void clearResults()
        {
            foreach (BuildingPartObject part in PartList)
            {
                part.clearResults();
            }
            selectedPartIndex = -2;
            selectedMeasureIndex = -2;
            this.NeedSaveResults = false;
            resultDataGridView.Rows.Clear();
        }

        /// <summary>
        /// Returns 1 when the user cancels either prompt. In that case nothing is cleared, although
        /// a save already chosen at the first prompt has run. Otherwise it returns 0 after
        /// clearResults. The results prompt comes first and the initial-part prompt second, each
        /// shown only while its flag is set.
        /// </summary>
        private int requestUserAttentionForSaving(object sender, EventArgs e)
        {
            if (this.NeedSaveResults)
            {
                System.Windows.Forms.DialogResult dResult = System.Windows.Forms.MessageBox.Show(rm.GetString("String089", CultureClass.culture), rm.GetString("String014", CultureClass.culture),
                                                  System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Question);
                if (dResult == System.Windows.Forms.DialogResult.Yes)
                {
                    // The KSX save handler is reused with the same sender and event arguments, and
                    // afterwards the results count as saved.
                    this.saveKSXToolStripMenuItem_Click(sender, e);
                    this.NeedSaveResults = false;
                }
                else if (dResult == System.Windows.Forms.DialogResult.Cancel)
                {
                    return 1;
                }
            }
            if (this.NeedSaveInitialPart)
            {
                System.Windows.Forms.DialogResult dResult = System.Windows.Forms.MessageBox.Show(rm.GetString("String146", CultureClass.culture), rm.GetString("String014", CultureClass.culture),
                                                  System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Question);
                if (dResult == System.Windows.Forms.DialogResult.Yes)
                {
                    this.saveInitialPart();
                }
                else if (dResult == System.Windows.Forms.DialogResult.Cancel)
                {
                    return 1;
                }
                // Reached for both Yes and No, so declining also drops the pending initial-part
                // save.
                this.NeedSaveInitialPart = false;
            }
            // Runs even when the user answered No, so unsaved results are discarded here;
            // clearResults also resets NeedSaveResults.
            clearResults();
            return 0;
        }

        /// <summary>
        /// Start-up state: only file opening, view toggles and help stay usable, and all selection,
        /// calculation, tool, zoom and save items are disabled.
        /// </summary>
        private void Initial_MenuOptionsStatus()
        {
            this.fileToolStripMenuItem.Enabled = true;
            this.openPictureToolStripMenuItemOld.Enabled = true;
            this.saveResultsToolStripMenuItem.Enabled = false;
            this.saveDetailToolStripMenuItem.Enabled = false;
            this.exitToolStripMenuItem.Enabled = true;
            this.openKSXToolStripMenuItem.Enabled = true;
            this.saveKSXToolStripMenuItem.Enabled = false;
            this.saveKSXToolStripButton.Enabled = false;
            this.saveImageToolStripMenuItem.Enabled = false;
            this.saveImageToolStripButton.Enabled = false;
            this.viewToolStripMenuItem.Enabled = true;
            this.languageToolStripMenuItem.Enabled = false;
            this.zoomToolStripMenuItem.Enabled = false;
            this.showResultsToolStripMenuItem.Enabled = true;
            this.showToolbarToolStripMenuItem.Enabled = true;
            this.showPerspectiveToolStripMenuItem.Visible = false;
            this.toolsToolStripMenuItem.Enabled = false;
            this.toolsLensCorrectionToolStripMenuItem.Enabled = false;
            this.toolsPerspCorrectionToolStripMenuItem.Enabled = false;
            this.toolsSegmentationToolStripMenuItem.Enabled = false;
            this.selectToolStripMenuItem.Enabled = false;
            this.selectScaleToolStripMenuItem.Enabled = false;
            this.selectScaleWithPolygon4ToolStripMenuItem.Enabled = false;
            this.selectScaleWithRectangleToolStripMenuItem.Enabled = false;
            this.selectMeasuringAreaToolStripMenuItem.Enabled = false;
            this.selectMeasuringAreaWithPolygonToolStripMenuItem.Enabled = false;
            this.selectMeasuringAreaWithRectangleToolStripMenuItem.Enabled = false;
            this.selectRemovingAreaToolStripMenuItem.Enabled = false;
            this.selectRemovingAreaWithPolygonToolStripMenuItem.Enabled = false;
            this.selectRemovingAreaWithRectangleToolStripMenuItem.Enabled = false;
            this.selectRemovingAreaWithEllipseToolStripMenuItem.Enabled = false;
            this.selectRemovingAreaWithRegionToolStripMenuItem.Enabled = false;
            this.selectDistanceToolStripMenuItem.Enabled = false;
            this.selectDistanceWithPolygonToolStripMenuItem.Enabled = false;
            this.selectDistanceToolStripMenuItem.Enabled = false;
            this.calculateToolStripMenuItem.Enabled = false;
            this.calculateAreaToolStripMenuItem.Enabled = false;
            this.calculateDistanceToolStripMenuItem.Enabled = false;
            this.helpToolStripMenuItem.Enabled = true;
            this.helpF1ToolStripMenuItem.Enabled = true;
            this.helpAboutToolStripMenuItem.Enabled = true;
            this.openKSXToolStripButton.Enabled = true;
            this.saveKSXToolStripButton.Enabled = false;
            this.zoomToolStripButton.Enabled = false;
            this.showResultsToolStripButton.Enabled = true;
            this.selectScaleToolStripButton.Enabled = false;
            this.selectMeasuringAreaToolStripButton.Enabled = false;
            this.selectRemovingAreaToolStripButton.Enabled = false;
            this.selectDistanceToolStripMenuButton.Enabled = false;
            this.calculateAreaToolStripButton.Enabled = false;
            this.calculateDistanceToolStripButton.Enabled = false;
            this.segmentationToolStripButton.Enabled = false;
            this.helpToolStripButton.Enabled = true;
            this.aboutToolStripButton.Enabled = true;
            this.calculateToolStripMenuItem.Enabled = false;
            this.calculateAreaToolStripMenuItem.Enabled = false;
            this.calculateDistanceToolStripMenuItem.Enabled = false;
            this.calculateRoofAreaToolStripMenuItem.Enabled = false;
            this.calculateRoofAreaToolStripButton.Enabled = false;
            this.calculateRoofDistanceToolStripMenuItem.Enabled = false;
            this.calculateRoofDistanceToolStripButton.Enabled = false;
        }

        /// <summary>
        /// State after a picture is loaded: saving, zoom, rotation, lens and perspective correction
        /// and scale selection become available. Area, removal, distance and calculation items stay
        /// off, and the perspective view is unchecked.
        /// </summary>
        private void OpenPicture_MenuOptionsStatus()
        {
            this.openKSXToolStripMenuItem.Enabled = true;
            this.saveKSXToolStripMenuItem.Enabled = true;
            this.saveKSXToolStripButton.Enabled = true;
            this.saveImageToolStripMenuItem.Enabled = true;
            this.saveImageToolStripButton.Enabled = true;
            this.savePerspToolStripMenuItem.Enabled = false;
            this.zoomToolStripMenuItem.Enabled = true;
            this.showPerspectiveToolStripMenuItem.Enabled = false;
            this.showPerspectiveToolStripMenuItem.Checked = false;
            this.rotateToolStripMenuItem.Enabled = true;
            this.rotateFreeToolStripMenuItem.Checked = false;
            this.rotateFreeToolStripButton.Enabled = true;
            this.rotateFreeToolStripButton.Checked = false;
            this.rotateByLineToolStripButton.Enabled = true;
            this.toolsToolStripMenuItem.Enabled = true;
            this.toolsLensCorrectionToolStripMenuItem.Enabled = true;
            this.toolsPerspCorrectionToolStripMenuItem.Enabled = true;
            this.selectToolStripMenuItem.Enabled = true;
            this.selectScaleToolStripMenuItem.Enabled = true;
            this.selectScaleWithPolygon4ToolStripMenuItem.Enabled = true;
            this.selectScaleWithRectangleToolStripMenuItem.Enabled = true;
            this.selectMeasuringAreaToolStripMenuItem.Enabled = false;
            this.selectMeasuringAreaWithPolygonToolStripMenuItem.Enabled = false;
            this.selectMeasuringAreaWithRectangleToolStripMenuItem.Enabled = false;
            this.selectRemovingAreaToolStripMenuItem.Enabled = false;
            this.selectRemovingAreaWithPolygonToolStripMenuItem.Enabled = false;
            this.selectRemovingAreaWithRectangleToolStripMenuItem.Enabled = false;
            this.selectRemovingAreaWithEllipseToolStripMenuItem.Enabled = false;
            this.selectRemovingAreaWithRegionToolStripMenuItem.Enabled = false;
            this.selectDistanceToolStripMenuItem.Enabled = false;
            this.selectDistanceWithPolygonToolStripMenuItem.Enabled = false;
            this.selectDistanceWithLinesToolStripMenuItem.Enabled = false;
            this.calculateToolStripMenuItem.Enabled = false;
            this.calculateAreaToolStripMenuItem.Enabled = false;
            this.calculateDistanceToolStripMenuItem.Enabled = false;
            this.zoomToolStripButton.Enabled = true;
            this.selectScaleToolStripButton.Enabled = true;
            this.selectMeasuringAreaToolStripButton.Enabled = false;
            this.selectRemovingAreaToolStripButton.Enabled = false;
            this.selectDistanceToolStripMenuButton.Enabled = false;
            this.calculateAreaToolStripButton.Enabled = false;
            this.calculateDistanceToolStripButton.Enabled = false;
            this.segmentationToolStripButton.Enabled = false;
            this.calculateToolStripMenuItem.Enabled = false;
            this.calculateRoofAreaToolStripMenuItem.Enabled = false;
            this.calculateAreaToolStripMenuItem.Enabled = false;
            this.calculateDistanceToolStripMenuItem.Enabled = false;
            this.calculateRoofAreaToolStripButton.Enabled = false;
        }

        /// <summary>
        /// Opens area and distance selection and keeps removal and every calculation item off. The
        /// perspective view and its save item are enabled only when CurrentMenuType is Photo.
        /// </summary>
        private void ObjectSelection_MenuOptionsStatus()
        {
            if (this.CurrentMenuType == TORDAFEN.StandardForm.MenuType.Photo)
            {
                this.showPerspectiveToolStripMenuItem.Enabled = true;
                this.savePerspToolStripMenuItem.Enabled = true;
            }
            this.selectMeasuringAreaToolStripMenuItem.Enabled = true;
            this.selectMeasuringAreaWithPolygonToolStripMenuItem.Enabled = true;
            this.selectMeasuringAreaWithRectangleToolStripMenuItem.Enabled = true;
            this.selectRemovingAreaToolStripMenuItem.Enabled = false;
            this.selectRemovingAreaWithPolygonToolStripMenuItem.Enabled = false;
            this.selectRemovingAreaWithRectangleToolStripMenuItem.Enabled = false;
            this.selectRemovingAreaWithEllipseToolStripMenuItem.Enabled = false;
            this.selectRemovingAreaWithRegionToolStripMenuItem.Enabled = false;
            this.selectDistanceToolStripMenuItem.Enabled = true;
            this.selectDistanceWithPolygonToolStripMenuItem.Enabled = true;
            this.selectDistanceWithLinesToolStripMenuItem.Enabled = true;
            this.calculateToolStripMenuItem.Enabled = false;
            this.calculateAreaToolStripMenuItem.Enabled = false;
            this.calculateDistanceToolStripMenuItem.Enabled = false;
            this.selectMeasuringAreaToolStripButton.Enabled = true;
            this.selectRemovingAreaToolStripButton.Enabled = false;
            this.selectDistanceToolStripMenuButton.Enabled = true;
            this.calculateAreaToolStripButton.Enabled = false;
            this.calculateDistanceToolStripButton.Enabled = false;
            this.segmentationToolStripButton.Enabled = false;
            this.calculateToolStripMenuItem.Enabled = false;
            this.calculateAreaToolStripMenuItem.Enabled = false;
            this.calculateDistanceToolStripMenuItem.Enabled = false;
            this.calculateRoofAreaToolStripMenuItem.Enabled = false;
            this.calculateRoofAreaToolStripButton.Enabled = false;
            this.calculateRoofDistanceToolStripMenuItem.Enabled = false;
            this.calculateRoofDistanceToolStripButton.Enabled = false;
        }

        /// <summary>
        /// Adds removal-area tools (polygon, rectangle, ellipse), segmentation and the plain and
        /// roof area calculations once a measuring area exists. The region-based removal item is
        /// not touched here.
        /// </summary>
        private void AreaSelection_MenuOptionsStatus()
        {            this.selectRemovingAreaToolStripMenuItem.Enabled = true;
            this.selectRemovingAreaWithPolygonToolStripMenuItem.Enabled = true;
            this.selectRemovingAreaWithRectangleToolStripMenuItem.Enabled = true;
            this.selectRemovingAreaWithEllipseToolStripMenuItem.Enabled = true;
            this.toolsSegmentationToolStripMenuItem.Enabled = true;
            this.calculateToolStripMenuItem.Enabled = true;
            this.calculateAreaToolStripMenuItem.Enabled = true;
            this.selectRemovingAreaToolStripButton.Enabled = true;
            this.calculateAreaToolStripButton.Enabled = true;
            this.segmentationToolStripButton.Enabled = true;
            this.calculateToolStripMenuItem.Enabled = true;
            this.calculateRoofAreaToolStripMenuItem.Enabled = true;
            this.calculateAreaToolStripMenuItem.Enabled = true;
            this.calculateRoofAreaToolStripButton.Enabled = true;
        }

        /// <summary>
        /// Disables area calculations while a removal area is being drawn.
        /// AreaRemSelectionEnd_MenuOptionsStatus enables the same set of items again.
        /// </summary>
        private void AreaRemSelectionBegin_MenuOptionsStatus()
        {
            this.calculateToolStripMenuItem.Enabled = false;
            this.calculateAreaToolStripMenuItem.Enabled = false;
            this.calculateAreaToolStripButton.Enabled = false;
            this.calculateToolStripMenuItem.Enabled = false;
            this.calculateRoofAreaToolStripMenuItem.Enabled = false;
            this.calculateAreaToolStripMenuItem.Enabled = false;
            this.calculateRoofAreaToolStripButton.Enabled = false;
        }

        /// <summary>
        /// Re-enables exactly the items that AreaRemSelectionBegin_MenuOptionsStatus disabled.
        /// </summary>
        private void AreaRemSelectionEnd_MenuOptionsStatus()
        {
            this.calculateToolStripMenuItem.Enabled = true;
            this.calculateAreaToolStripMenuItem.Enabled = true;
            this.calculateAreaToolStripButton.Enabled = true;
            this.calculateToolStripMenuItem.Enabled = true;
            this.calculateRoofAreaToolStripMenuItem.Enabled = true;
            this.calculateAreaToolStripMenuItem.Enabled = true;
            this.calculateRoofAreaToolStripButton.Enabled = true;
        }

        /// <summary>
        /// Enables plain and roof distance calculation once lines exist; area items are left as
        /// they are.
        /// </summary>
        private void LineSelection_MenuOptionsStatus()
        {
            this.calculateToolStripMenuItem.Enabled = true;
            this.calculateDistanceToolStripMenuItem.Enabled = true;
            this.calculateRoofDistanceToolStripMenuItem.Enabled = true;
            this.calculateDistanceToolStripButton.Enabled = true;
            this.calculateRoofDistanceToolStripButton.Enabled = true;
        }

        /// <summary>
        /// After an area calculation, result, detail and KSX saving become available, and adding
        /// further removal areas is switched off.
        /// </summary>
        private void AreaCalculation_MenuOptionsStatus()
        {
            this.saveResultsToolStripMenuItem.Enabled = true;
            this.saveDetailToolStripMenuItem.Enabled = true;
            this.saveKSXToolStripMenuItem.Enabled = true;
            this.saveKSXToolStripButton.Enabled = true;
            this.saveKSXToolStripButton.Enabled = true;
            this.selectRemovingAreaToolStripButton.Enabled = false;
            this.selectRemovingAreaToolStripMenuItem.Enabled = false;
        }

        /// <summary>
        /// Same saving items as after an area calculation, but the removal-area items are left
        /// unchanged.
        /// </summary>
        private void DistanceCalculation_MenuOptionsStatus()
        {
            this.saveResultsToolStripMenuItem.Enabled = true;
            this.saveDetailToolStripMenuItem.Enabled = true;
            this.saveKSXToolStripMenuItem.Enabled = true;
            this.saveKSXToolStripButton.Enabled = true;
            this.saveKSXToolStripButton.Enabled = true;
        }

        /// <summary>
        /// Converts wheel movement into whole zoom steps. Positive Delta zooms in and negative
        /// Delta zooms out, one step per 120 units.
        /// </summary>
        public void MouseWheel_Zoom(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Integer division truncates toward zero: Delta 240 gives two steps, -120 gives one
            // zoom-out, and 60 gives 0, so the loops below do not run.
            int dRotation = e.Delta / 120;
            //Clockwise
            if (dRotation > 0)
            {
                // A step that is refused (ZoomIn returns false) does not stop the loop; the later
                // calls are refused the same way.
                for (int i = 0; i < Math.Abs(dRotation); i++)
                {
                    this.ZoomIn();
                }
            }
            //Counterclockwise
            else
            {
                for (int i = 0; i < Math.Abs(dRotation); i++)
                {
                    this.ZoomOut();
                }
            }
        }

        /// <summary>
        /// Tries one zoom step in and commits it only if the zoomed image stays within
        /// MaxImageZoomSize. Returns whether the zoom changed.
        /// </summary>
        private bool ZoomIn()
        {
            bool ZoomIn = false;
            // Zooming is ignored without a picture, while the zoom box is hidden, or while
            // FunctionInt is FUNCTION_VIEW_RECTANGLE.
            if (ActualPicture != null && pictureBoxZoom.Visible && FunctionInt != FUNCTION_VIEW_RECTANGLE)
            {
                double TryIncSize = IncSize;
                // The scale has a gap between -1 - ZoomRate and 1. Stepping up from the smallest
                // negative value jumps straight to 1. With a rate of 0.5 the sequence is -2, -1.5,
                // 1, 1.5, so IncSize never becomes 0 or a value between -1 and 1.
                if (TryIncSize == (-1 - ZoomRate))
                {
                    TryIncSize = 1;
                }
                else
                {
                    TryIncSize = TryIncSize + ZoomRate;
                }
                // Rounding to one decimal removes drift from repeated floating additions, so later
                // equality tests against the gap's edge values can still match.
                TryIncSize = Math.Round(TryIncSize, 1);
                Size TryZoomImageSize = Get_ZoomImageSize(TryIncSize);
                // The candidate is only checked here; IncSize itself is changed below once the
                // candidate is known to fit.
                if (TryZoomImageSize.Width <= MaxImageZoomSize.Width && TryZoomImageSize.Height <= MaxImageZoomSize.Height)
                {
                    sw.WriteLine("-- Increasing Zoom");
                    sw.Flush();
                    // Repeats the same step on the real IncSize, so it ends up equal to the
                    // accepted candidate.
                    if (IncSize == (-1 - ZoomRate))
                    {
                        IncSize = 1;
                    }
                    else
                    {
                        IncSize = IncSize + ZoomRate;
                    }
                    IncSize = Math.Round(IncSize, 1);
                    ChangeIncZoom();
                    ZoomIn = true;
                }
            }
            return ZoomIn;
        }

        /// <summary>
        /// Mirror of ZoomIn: steps outward and commits only if the zoomed image stays at or above
        /// MinImageZoomSize in both dimensions.
        /// </summary>
        private bool ZoomOut()
        {
            bool ZoomOut = false;
            if (ActualPicture != null && pictureBoxZoom.Visible && FunctionInt != FUNCTION_VIEW_RECTANGLE)
            {
                double TryIncSize = IncSize;
                // From 1 the next step down jumps across the gap to -1 - ZoomRate. With a rate of
                // 0.5, 1 goes to -1.5, which divides the picture size by 1.5.
                if (TryIncSize == 1)
                {
                    TryIncSize = -1 - ZoomRate;
                }
                else
                {
                    TryIncSize = TryIncSize - ZoomRate;
                }
                TryIncSize = Math.Round(TryIncSize, 1);
                Size TryZoomImageSize = Get_ZoomImageSize(TryIncSize);
                if (TryZoomImageSize.Width >= MinImageZoomSize.Width && TryZoomImageSize.Height >= MinImageZoomSize.Height)
                {
                    sw.WriteLine("-- Decreasing Zoom");
                    sw.Flush();
                    if (IncSize == 1)
                    {
                        IncSize = -1 - ZoomRate;
                    }
                    else
                    {
                        IncSize = IncSize - ZoomRate;
                    }
                    IncSize = Math.Round(IncSize, 1);
                    ChangeIncZoom();
                    ZoomOut = true;
                }
            }
            return ZoomOut;
        }

        /// <summary>
        /// Checks if the scrollbars need to be shown when drawing the zoomed image
        /// </summary>
        public void DisplayScrollBars(Size ImageSize)
        {
            // Each bar is shown only when the image minus the room taken by the other bar is at
            // least as large as the box. Example: box 800 wide, vertical bar 17, image 810: 810 -
            // 17 = 793 < 800, so the horizontal bar is hidden.
            if (this.pictureBoxZoom.Width > (ImageSize.Width - this.vScrollBar1.Width))
            {
                this.hScrollBar1.Visible = false;
            }
            else
            {
                this.hScrollBar1.Visible = true;
            }
            if (this.pictureBoxZoom.Height > (ImageSize.Height - this.hScrollBar1.Height))
            {
                this.vScrollBar1.Visible = false;
            }
            else
            {
                this.vScrollBar1.Visible = true;
            }

        }

        /// <summary>
        /// Order matters here. Both sizes must be current before the scrollbars are set.
        /// ZoomScrollPainting still uses the previous ZoomMiddlePoint, so the old view position is
        /// carried into the scroll values before the middle point is reset to the image centre. The
        /// transform matrices and the repaint depend on ZoomRect_OrigImage, so they come last.
        /// </summary>
        private void ChangeIncZoom()
        {
            //Sizes
            Calculate_ZoomImageSize();
            Calculate_ZoomRectSize();
            //Set Scrollbars
            ZoomScrollPainting();
            //ZoomMiddlePoint
            Calculate_ZoomMiddlePoint_FromImage();
            // With a visible scrollbar, the middle point and the visible rectangle are read back
            // from the scroll values. With no scrollbar, the rectangle is centred on the image
            // centre.
            if (vScrollBar1.Visible == true || hScrollBar1.Visible == true)
            {
                Calculate_ZoomMiddlePoint_FromScrolls();
                Calculate_ZoomRect_OrigImage_FromScrolls();
            }
            else
            {
                Calculate_ZoomRect_OrigImage();
            }
            //Transform matrix ZoomRect to PictureBox
            Utils.CreateTMatrix(pictureBoxZoom, ZoomRect_OrigImage, ref TMatrix_OrigToZoomPoints, ref TMatrix_ZoomToOrigPoints);
            // The status-bar percentage is refreshed after the new image is set, followed by an
            // explicit Refresh of the box.
            PaintImageInZoom();
            CalculateZoomVisualPercentWithActualPicture();
            pictureBoxZoom.Refresh();
        }

        /// <summary>
        /// Computes the zoomed size for a given scale without storing it, which lets ZoomIn and
        /// ZoomOut test a candidate. A scale of 0 returns the picture's own size.
        /// </summary>
        public Size Get_ZoomImageSize(double IncSize)
        {
            if (IncSize > 0)
            {
                return new Size(Convert.ToInt32(Math.Round(ActualPicture.Width * IncSize)), Convert.ToInt32(Math.Round(ActualPicture.Height * IncSize)));
            }
            else if (IncSize < 0)
            {
                return new Size(Convert.ToInt32(Math.Round(ActualPicture.Width / Math.Abs(IncSize))), Convert.ToInt32(Math.Round(ActualPicture.Height / Math.Abs(IncSize))));
            }
            return ActualPicture.Size;
        }

        /// <summary>
        /// Stores the zoomed picture size for the current IncSize; when IncSize is 0 the previous
        /// ZoomImageSize is kept.
        /// </summary>
        public void Calculate_ZoomImageSize()
        {
            if (IncSize > 0)
            {
                ZoomImageSize = new Size(Convert.ToInt32(Math.Round(ActualPicture.Width * IncSize)), Convert.ToInt32(Math.Round(ActualPicture.Height * IncSize)));
            }
            else if (IncSize < 0)
            {
                ZoomImageSize = new Size(Convert.ToInt32(Math.Round(ActualPicture.Width / Math.Abs(IncSize))), Convert.ToInt32(Math.Round(ActualPicture.Height / Math.Abs(IncSize))));
            }
        }

        /// <summary>
        /// ZoomRectSize is the part of the original picture that fills the box, which is the
        /// inverse of the zoom. Example: box 800x600 with IncSize 2 gives 400x300; with IncSize -2
        /// it gives 1600x1200. When IncSize is 0 the previous value is kept.
        /// </summary>
        public void Calculate_ZoomRectSize()
        {
            if (IncSize > 0)
            {
                ZoomRectSize = new Size(Convert.ToInt32(Math.Round(pictureBoxZoom.Width / IncSize)), Convert.ToInt32(Math.Round(pictureBoxZoom.Height / IncSize)));
            }
            else if (IncSize < 0)
            {
                ZoomRectSize = new Size(Convert.ToInt32(Math.Round(pictureBoxZoom.Width * Math.Abs(IncSize))), Convert.ToInt32(Math.Round(pictureBoxZoom.Height * Math.Abs(IncSize))));
            }
        }

        /// <summary>
        /// Converts the visible rectangle and the middle point from original-picture pixels into
        /// zoomed-image pixels and passes them to SetScrollBarValues.
        /// </summary>
        private void ZoomScrollPainting()
        {
            //Al of the zoom image fits in the panel
            DisplayScrollBars(ZoomImageSize);

            // Visible span in zoomed pixels. Example: picture 2000 wide, IncSize 2 gives an image
            // 4000 wide and a rect 400 wide, and 4000 * 400 / 2000 = 800, the box width.
            double NewWidth1 = (Convert.ToDouble(ZoomImageSize.Width) * ZoomRectSize.Width) / ActualPicture.Width;
            double NewHeight1 = (Convert.ToDouble(ZoomImageSize.Height) * ZoomRectSize.Height) / ActualPicture.Height;

            //ZoomMiddlePoint
            double NewWidth = (Convert.ToDouble(ZoomMiddlePoint.X) * ZoomImageSize.Width) / ActualPicture.Width;
            // Middle point scaled the same way: with the example above, an X of 1000 in the
            // original becomes 2000. The casts below truncate the fractions.
            double NewHeight = (Convert.ToDouble(ZoomMiddlePoint.Y) * ZoomImageSize.Height) / ActualPicture.Height;
            SetScrollBarValues(ZoomImageSize, (int)NewWidth1, (int)NewHeight1, new Point((int)NewWidth, (int)NewHeight));
        }

        /// <summary>
        /// Resets the middle point to the picture centre using integer halves, so a 2001-pixel-wide
        /// picture gives X = 1000.
        /// </summary>
        private void Calculate_ZoomMiddlePoint_FromImage()
        {
            ZoomMiddlePoint = new Point(ActualPicture.Width / 2, ActualPicture.Height / 2);
        }

        /// <summary>
        /// Scroll values are taken as the top-left corner in zoomed-image pixels and mapped back to
        /// the original picture. Half the visible rectangle is then added to get the centre.
        /// </summary>
        public void Calculate_ZoomMiddlePoint_FromScrolls()
        {
            int HScrollValue = hScrollBar1.Value;
            int VScrollValue = vScrollBar1.Value;
            Point ZoomOrigin = new Point(HScrollValue, VScrollValue);
            Point ZoomOrigin_OrigImage = Utils.TransformZoomPointToOriginal_BigImage(ZoomOrigin, ActualPicture.Size, ZoomImageSize);
            // An axis without a scrollbar keeps its current middle coordinate, and only the
            // scrolled axis is taken from the scroll values.
            if (hScrollBar1.Visible == false)
            {
                ZoomMiddlePoint = new Point(ZoomMiddlePoint.X, ZoomOrigin_OrigImage.Y + (int)(ZoomRectSize.Height / 2.0));
            }
            else if (vScrollBar1.Visible == false)
            {
                ZoomMiddlePoint = new Point(ZoomOrigin_OrigImage.X + (int)(ZoomRectSize.Width / 2.0), ZoomMiddlePoint.Y);
            }
            else
            {
                ZoomMiddlePoint = new Point(ZoomOrigin_OrigImage.X + (int)(ZoomRectSize.Width / 2.0), ZoomOrigin_OrigImage.Y + (int)(ZoomRectSize.Height / 2.0));
            }
        }

        /// <summary>
        /// Places the visible rectangle from the scroll position. On an axis without a scrollbar,
        /// the rectangle is instead centred on ZoomMiddlePoint.
        /// </summary>
        public void Calculate_ZoomRect_OrigImage_FromScrolls()
        {
            int HScrollValue = hScrollBar1.Value;
            int VScrollValue = vScrollBar1.Value;
            Point ZoomOrigin = new Point(HScrollValue, VScrollValue);
            Point ZoomOrigin_OrigImage = Utils.TransformZoomPointToOriginal_BigImage(ZoomOrigin, ActualPicture.Size, ZoomImageSize);
            // Example with the horizontal bar hidden: middle X 1000 and rect width 400 give left
            // edge 800, while the top edge comes from the vertical scroll value.
            if (hScrollBar1.Visible == false)
            {
                Point HPoint = new Point(ZoomMiddlePoint.X - ZoomRectSize.Width / 2, ZoomOrigin_OrigImage.Y);
                ZoomRect_OrigImage = new Rectangle(HPoint, new Size(ZoomRectSize.Width, ZoomRectSize.Height));
            }
            else if (vScrollBar1.Visible == false)
            {
                Point VPoint = new Point(ZoomOrigin_OrigImage.X, ZoomMiddlePoint.Y - ZoomRectSize.Height / 2);
                ZoomRect_OrigImage = new Rectangle(VPoint, new Size(ZoomRectSize.Width, ZoomRectSize.Height));
            }
            else
            {
                ZoomRect_OrigImage = new Rectangle(ZoomOrigin_OrigImage, new Size(ZoomRectSize.Width, ZoomRectSize.Height));
            }
        }

        /// <summary>
        /// Centres the rectangle on the middle point. Example: middle (1000, 750) and size 400x300
        /// give a corner at (800, 600). When zoomed out the corner can be negative; middle (500,
        /// 400) with 1600x1200 gives (-300, -200).
        /// </summary>
        public void Calculate_ZoomRect_OrigImage()
        {
            ZoomRect_OrigImage = new Rectangle(new Point(ZoomMiddlePoint.X - ZoomRectSize.Width / 2, ZoomMiddlePoint.Y - ZoomRectSize.Height / 2), ZoomRectSize);
        }

        /// <summary>
        /// Renders the zoom box image into PictureZoom, disposing the previous bitmap first.
        /// Nothing is drawn if either side of ZoomRectSize is zero or less.
        /// </summary>
        public void PaintImageInZoom()
        {
            if (ZoomRectSize.Width > 0 && ZoomRectSize.Height > 0)
            {
                // When the whole zoomed picture is smaller than the box in both directions, it is
                // resized and drawn centred on a blank box-sized bitmap. Otherwise the visible
                // rectangle is cut out and stretched to the box.
                if (ZoomImageSize.Width < pictureBoxZoom.Width && ZoomImageSize.Height < pictureBoxZoom.Height)
                {
                    if (PictureZoom != null)
                    {
                        PictureZoom.Dispose();
                    }
                    PictureZoom = new System.Drawing.Bitmap(pictureBoxZoom.Width, pictureBoxZoom.Height);
                    System.Drawing.Bitmap resized = Utils.ResizeImage(ActualPicture, ZoomImageSize);
                    System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(PictureZoom);
                    System.Drawing.Point ImageMiddlePoint = new Point(PictureZoom.Width / 2, pictureBoxZoom.Height / 2);
                    g.DrawImage(resized, new Point(ImageMiddlePoint.X - resized.Width / 2, ImageMiddlePoint.Y - resized.Height / 2));
                    g.Dispose();
                    resized.Dispose();
                }
                else
                {
                    System.Drawing.Bitmap ZoomRect_OrigImagePicture = new System.Drawing.Bitmap(ZoomRectSize.Width, ZoomRectSize.Height);
                    System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(ZoomRect_OrigImagePicture);
                    // Copies the ZoomRect_OrigImage part of the picture 1:1 to the bitmap's
                    // origin; parts of the rectangle that lie outside the picture stay blank.
                    g.DrawImage(ActualPicture, 0, 0, ZoomRect_OrigImage, System.Drawing.GraphicsUnit.Pixel);
                    g.Dispose();
                    if (PictureZoom != null)
                    {
                        PictureZoom.Dispose();
                    }
                    PictureZoom = Utils.ResizeImage_ForZoom(ZoomRect_OrigImagePicture, pictureBoxZoom.Size);
                    ZoomRect_OrigImagePicture.Dispose();
                }
                pictureBoxZoom.Image = PictureZoom;
            }
        }

        /// <summary>
        /// The zoom percentage compares the diagonals of the zoomed and original sizes. Example:
        /// 2000x1500 has a diagonal of 2500 and 1000x750 has 1250, giving 50.00%. It is shown with
        /// two decimals and a trailing "% ".
        /// </summary>
        private void CalculateZoomVisualPercentWithActualPicture()
        {
            double dOr = Math.Sqrt(Math.Pow(ActualPicture.Width, 2) + Math.Pow(ActualPicture.Height, 2));
            double dZm = Math.Sqrt(Math.Pow(ZoomImageSize.Width, 2) + Math.Pow(ZoomImageSize.Height, 2));
            this.ZoomVisualPercent = (dZm * 100) / dOr;
            this.zoomVisualPercentToolStripStatusLabel.Text = this.ZoomVisualPercent.ToString("F2") + "% ";
        }

        /// <summary>
        /// Only a true argument resets the middle point to the picture centre; false leaves it
        /// unchanged.
        /// </summary>
        private void CalculateZoomMiddlePoint(bool IsInitialMPoint)
        {
            if (IsInitialMPoint == true)
            {
                ZoomMiddlePoint = new Point(ActualPicture.Width / 2, ActualPicture.Height / 2);
            }
        }

        /// <summary>
        /// Sets ZoomRectSize, the centred ZoomRect_OrigImage and ZoomImageSize in a single call,
        /// using the same formulas as the separate Calculate_* methods. The rectangle is built
        /// right after its size, and it does not depend on ZoomImageSize.
        /// </summary>
        public void CalculateZoomVariablesWithActualPicture()
        {
            if (IncSize > 0)
            {
                ZoomRectSize = new Size(Convert.ToInt32(Math.Round(pictureBoxZoom.Width / IncSize)), Convert.ToInt32(Math.Round(pictureBoxZoom.Height / IncSize)));
            }
            else if (IncSize < 0)
            {
                ZoomRectSize = new Size(Convert.ToInt32(Math.Round(pictureBoxZoom.Width * Math.Abs(IncSize))), Convert.ToInt32(Math.Round(pictureBoxZoom.Height * Math.Abs(IncSize))));
            }
            ZoomRect_OrigImage = new Rectangle(new Point(ZoomMiddlePoint.X - ZoomRectSize.Width / 2, ZoomMiddlePoint.Y - ZoomRectSize.Height / 2), ZoomRectSize);
            if (IncSize > 0)
            {
                ZoomImageSize = new Size(Convert.ToInt32(Math.Round(ActualPicture.Width * IncSize)), Convert.ToInt32(Math.Round(ActualPicture.Height * IncSize)));
            }
            else if (IncSize < 0)
            {
                ZoomImageSize = new Size(Convert.ToInt32(Math.Round(ActualPicture.Width / Math.Abs(IncSize))), Convert.ToInt32(Math.Round(ActualPicture.Height / Math.Abs(IncSize))));
            }
        }

        /// <summary>
        /// Always takes the crop-and-stretch path, without checking sizes, and stores the result in
        /// ZoomPicture rather than PictureZoom. The previous ZoomPicture is disposed first.
        /// </summary>
        public void PaintActualPictureInZoom()
        {
            System.Drawing.Bitmap ZoomRect_OrigImagePicture = new System.Drawing.Bitmap(ZoomRectSize.Width, ZoomRectSize.Height);
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(ZoomRect_OrigImagePicture);
            g.DrawImage(ActualPicture, 0, 0, ZoomRect_OrigImage, System.Drawing.GraphicsUnit.Pixel);
            g.Dispose();
            if (ZoomPicture != null)
            {
                ZoomPicture.Dispose();
            }
            ZoomPicture = Utils.ResizeImage_ForZoom(ZoomRect_OrigImagePicture, pictureBoxZoom.Size);
            ZoomRect_OrigImagePicture.Dispose();
            pictureBoxZoom.Image = ZoomPicture;
        }

        /// <summary>
        /// Performs the same scrollbar computation as ZoomScrollPainting: sizes and middle point
        /// are converted into zoomed-image pixels and passed to SetScrollBarValues.
        /// </summary>
        private void PaintZoomScrollBars()
        {
            //If all of the zoom image fits in the panel
            DisplayScrollBars(ZoomImageSize);
            // Visible span in zoomed pixels. For a 2000-wide picture at IncSize 2, a 400-wide rect
            // becomes 800, and the value is truncated when cast to int.
            double NewWidth1 = (Convert.ToDouble(ZoomImageSize.Width) * ZoomRectSize.Width) / ActualPicture.Width;
            double NewHeight1 = (Convert.ToDouble(ZoomImageSize.Height) * ZoomRectSize.Height) / ActualPicture.Height;

            //ZoomMiddlePoint
            double NewWidth = (Convert.ToDouble(ZoomMiddlePoint.X) * ZoomImageSize.Width) / ActualPicture.Width;
            double NewHeight = (Convert.ToDouble(ZoomMiddlePoint.Y) * ZoomImageSize.Height) / ActualPicture.Height;
            SetScrollBarValues(ZoomImageSize, (int)NewWidth1, (int)NewHeight1, new Point((int)NewWidth, (int)NewHeight));
        }

    }
}
