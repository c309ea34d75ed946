/*
 * Handles the main form's keyboard, closing, language and results-box events. A key release is
 * routed by the current elevation view to the working set of measurement objects for that view.
 * Escape then takes back the last point in whichever measuring mode FunctionInt selects. Arrow
 * keys scroll and plus/minus zoom either the main zoomed image or, with Ctrl, the perspective
 * panel. Other methods here step the perspective zoom factor, fill control captions from the
 * resource manager, refresh the results text box and load the roof-angle table from XML.
 */
using System;
using System.IO;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using System.Resources;
using Microsoft.VisualBasic.FileIO;
using System.Media;
using PdfiumViewer;
using Size = System.Drawing.Size;

namespace TORDAFEN
{
    public partial class StandardForm : Form
    {
        /// <summary>
        /// Does the work of the key-release handler for one view's measurement objects, which the
        /// two-argument overload picks and passes by reference. Escape takes back the newest point
        /// of the figure FunctionInt is drawing and clears whatever was built on it. Arrow keys
        /// scroll the image or, with Ctrl held, the perspective panel. The plus and minus keys
        /// zoom. Other keys are swallowed without effect, because Handled is set before the switch.
        /// </summary>
        private void StandardForm_KeyUp(Object sender, KeyEventArgs e, ref MeasureObject foP, ref MeasureObject fo, ref MeasureArea fa, ref MeasureRemArea aR, ref MeasureLineList fll, ref PictureRegions r)
        {
            // Marking the event handled up front means every key, including the ones no case below
            // matches, counts as consumed by the form.
            e.Handled = true;

            switch (e.KeyCode)
            {
                case Keys.Escape:
                    #region switch Escape case
                    // Each case undoes only within the figure that belongs to the active mode.
                    // When FunctionInt matches no case, Escape does nothing.
                    switch (FunctionInt)
                    {
                        // Mode 0 is the only case that can leave drawing mode altogether. An
                        // Escape with no points left returns to FUNCTION_NOTHING and the default
                        // cursor, and otherwise it takes back one point of foP.
                        case 0:
                            if (foP.IsEmpty())
                            {
                                FunctionInt = FUNCTION_NOTHING;
                                setCursor(Cursors.Default);
                            }
                            else
                            {
                                // Undo receives the live cursor position in pictureBoxZoom client
                                // coordinates, together with TMatrix_ZoomToOrigPoints, the matrix
                                // from zoom coordinates to original-image coordinates.
                                Point p = pictureBoxZoom.PointToClient(Cursor.Position);
                                foP.Undo(p.X, p.Y, TMatrix_ZoomToOrigPoints);
                                setCursor(CrossCursor);
                            }
                            // Cleared so the next mouse move recomputes whether the cursor is near
                            // a point, instead of trusting a flag that may refer to the point just
                            // removed.
                            IsCursorNearOfPoints = false;
                            //Only one of them is visible at a time
                            if (pictureBoxZoom.Visible) pictureBoxZoom.Invalidate();
                            else pictureBoxImage.Invalidate();

                            writeLog("-- Undo ObjectProy Function");

                            break;
                        case FUNCTION_RECTANGLE_SELECTION:
                            // An empty fo is not undone, but all the clearing below still runs, so
                            // Escape in this mode always empties the area, removed-area, line and
                            // building-region sets.
                            if (!fo.IsEmpty())
                            {
                                Point p = pictureBoxZoom.PointToClient(Cursor.Position);
                                fo.Undo(p.X, p.Y, TMatrix_ZoomToOrigPoints);
                            }
                            setCursor(CrossCursor);
                            IsCursorNearOfPoints = false;
                            // Each of these may be null, so each is checked before being emptied.
                            // The area, building regions, removed areas and lines are all deleted,
                            // not just rolled back one point.
                            if (fa != null) fa.DeletteAll();
                            if (r != null) r.DeleteAll(); // deletes all building regions
                            if (aR != null) aR.DeletteAll();
                            if (fll != null) fll.DeletteAll();
                            // With the dependent figures gone, the menu state is reset to what it
                            // is right after a picture is opened.
                            OpenPicture_MenuOptionsStatus();
                            //Only one of them is visible at a time
                            if (pictureBoxZoom.Visible) pictureBoxZoom.Invalidate();
                            else pictureBoxImage.Invalidate();

                            // Only in the photo menu is the perspective panel and its caption
                            // hidden. In other menu types they keep their visibility.
                            if (CurrentMenuType == MenuType.Photo)
                            {
                                panelPerspective.Visible = false;
                                captionPersImageLabel.Visible = false;
                            }

                            // The base height and width boxes are emptied and scaleChange is
                            // disabled, so no scale edit can be applied until the rectangle is
                            // drawn again.
                            textBoxBaseH.Text = "";
                            textBoxBaseW.Text = "";
                            scaleChange.Enabled = false;

                            writeLog("-- Undo Object Function");

                            break;
                        case FUNCTION_AREA_SELECTION:
                            // Here only the removed areas and building regions are cleared along
                            // with the undo. Lines and the scale rectangle are kept.
                            if (!fa.IsEmpty())
                            {
                                Point p = pictureBoxZoom.PointToClient(Cursor.Position);
                                fa.Undo(p.X, p.Y, TMatrix_ZoomToOrigPoints);
                            }
                            setCursor(CrossCursor);
                            IsCursorNearOfPoints = false;
                            if (aR != null) aR.DeletteAll();
                            if (r != null) r.DeleteAll(); // deletes all building regions
                            // Re-evaluates which calculate commands may be enabled from the
                            // current area, removed-area and line sets after the change.
                            EnableCalculateFromSelection(fa, aR, fll);
                            //Only one of them is visible at a time
                            if (pictureBoxZoom.Visible) pictureBoxZoom.Invalidate();
                            else pictureBoxImage.Invalidate();
                            // A visible perspective panel is hidden, because the undone figure may
                            // have been shown in it.
                            if (panelPerspective.Visible)  //an added perspective line needs to be deleted, below is a hasty fix
                            {
                                ShowPerspectivePictureBox(false);
                            }

                            writeLog("-- Undo Area Function");

                            break;
                        case FUNCTION_AREA_REMOVING:
                            // The same steps as the area case, but only aR loses a point. No other
                            // set is cleared.
                            if (!aR.IsEmpty())
                            {
                                Point p = pictureBoxZoom.PointToClient(Cursor.Position);
                                aR.Undo(p.X, p.Y, TMatrix_ZoomToOrigPoints);
                            }
                            setCursor(CrossCursor);
                            IsCursorNearOfPoints = false;
                            EnableCalculateFromSelection(fa, aR, fll);
                            //Only one of them is visible at a time
                            if (pictureBoxZoom.Visible) pictureBoxZoom.Invalidate();
                            else pictureBoxImage.Invalidate();
                            if (panelPerspective.Visible)  //an added perspective line needs to be deleted, below is a hasty fix
                            {
                                ShowPerspectivePictureBox(false);
                            }

                            writeLog("-- Undo AreaRem Function");

                            break;
                        case FUNCTION_INCLINATION_LENGHT:
                            // Length and angle modes both draw into fll, so their Escape handling
                            // is identical except for the log text.
                            if (!fll.IsEmpty())
                            {
                                Point p = pictureBoxZoom.PointToClient(Cursor.Position);
                                fll.Undo(p.X, p.Y, TMatrix_ZoomToOrigPoints);
                            }
                            setCursor(CrossCursor);
                            IsCursorNearOfPoints = false;
                            EnableCalculateFromSelection(fa, aR, fll);
                            //Only one of them is visible at a time
                            if (pictureBoxZoom.Visible) pictureBoxZoom.Invalidate();
                            else pictureBoxImage.Invalidate();
                            if (panelPerspective.Visible)  //an added perspective line needs to be deleted, below is a hasty fix
                            {
                                ShowPerspectivePictureBox(false);
                            }

                            writeLog("-- Undo Line Function");

                            break;
                        case FUNCTION_INCLINATION_ANGLE:
                            // Shares fll and the undo steps with the length mode above. The log
                            // message is also the same, so the log does not tell the two modes
                            // apart.
                            if (!fll.IsEmpty())
                            {
                                Point p = pictureBoxZoom.PointToClient(Cursor.Position);
                                fll.Undo(p.X, p.Y, TMatrix_ZoomToOrigPoints);
                            }
                            setCursor(CrossCursor);
                            IsCursorNearOfPoints = false;
                            EnableCalculateFromSelection(fa, aR, fll);
                            //Only one of them is visible at a time
                            if (pictureBoxZoom.Visible) pictureBoxZoom.Invalidate();
                            else pictureBoxImage.Invalidate();
                            if (panelPerspective.Visible)  //an added perspective line needs to be deleted, below is a hasty fix
                            {
                                ShowPerspectivePictureBox(false);
                            }

                            writeLog("-- Undo Line Function");

                            break;
                        // Unlike the other line modes, this one neither touches the calculate
                        // commands nor hides the perspective panel.
                        case FUNCTION_ROTATE_PICTURE_BY_LINE:
                            if (!fll.IsEmpty())
                            {
                                Point p = pictureBoxZoom.PointToClient(Cursor.Position);
                                fll.Undo(p.X, p.Y, TMatrix_ZoomToOrigPoints);
                                // Taking back the only point drops the line, and this mode draws
                                // into its last line, so an empty one takes its place.
                                if (fll.GetLastFigure() == null) fll.AddFigure(new MeasurePolyLine(LineColor));
                            }
                            setCursor(CrossCursor);
                            IsCursorNearOfPoints = false;
                            //Only one of them is visible at a time
                            if (pictureBoxZoom.Visible) pictureBoxZoom.Invalidate();
                            else pictureBoxImage.Invalidate();

                            writeLog("-- Undo RotateByLine Function");

                            break;
                        // Escape in the view-rectangle mode drops the mode, unchecks the cut
                        // button and then behaves like the full-view button, passing on the key
                        // event as its event arguments.
                        case FUNCTION_VIEW_RECTANGLE:
                            FunctionInt = FUNCTION_NOTHING;
                            setCursor(Cursors.Default);
                            //Only one of them is visible at a time
                            if (pictureBoxZoom.Visible) pictureBoxZoom.Invalidate();
                            else pictureBoxImage.Invalidate();
                            selectCutToolStripButton.Checked = false;

                            writeLog("-- Undo Cut Function --> Back to Full View");
                            toolStripButtonF_Click(sender, e);

                            break;
                    }
                    #endregion
                    break;
                case Keys.Up:
                    // The test is for Control alone: with Ctrl+Shift, Modifiers holds both flags,
                    // so the key falls to the main-image branch.
                    if (e.Modifiers == Keys.Control)
                    {
                        // With no visible perspective image, Ctrl+arrow leaves the switch and does
                        // nothing, not even scroll the main image.
                        if (!pictureBoxPerspective.Visible) break;

                        // scroll up
                        panelPerspective.VerticalScroll.Value = Math.Max(panelPerspective.VerticalScroll.Minimum, panelPerspective.VerticalScroll.Value - panelPerspective.VerticalScroll.SmallChange);
                    }
                    else
                    {
                        // The main image scrolls only when its scroll bar is showing, a picture is
                        // loaded and the zoom box is the visible one.
                        if (vScrollBar1.Visible &&
                            pictureBoxImage.Image != null &&
                            pictureBoxZoom.Visible)
                        {
                            // Clamped at Minimum. For example, Value 3 with SmallChange 5 gives
                            // Max(0, -2) = 0 when Minimum is 0.
                            vScrollBar1.Value = Math.Max(vScrollBar1.Minimum, vScrollBar1.Value - (vScrollBar1.SmallChange));
                            // Setting Value in code raises no Scroll event, so HandleScroll is
                            // called directly, with null event arguments, to move the view to
                            // match. Focus then returns to pictureBoxZoom so that it keeps
                            // receiving keys.
                            HandleScroll(sender, null);
                            pictureBoxZoom.Focus();
                        }
                    }
                    break;

                case Keys.Down:
                    if (e.Modifiers == Keys.Control)
                    {
                        if (!pictureBoxPerspective.Visible) break;

                        // scroll down
                        panelPerspective.VerticalScroll.Value = Math.Max(panelPerspective.VerticalScroll.Minimum, Math.Min(panelPerspective.VerticalScroll.Maximum, panelPerspective.VerticalScroll.Value + panelPerspective.VerticalScroll.SmallChange));
                    }
                    else
                    {
                        if (vScrollBar1.Visible &&
                            pictureBoxImage.Image != null &&
                            pictureBoxZoom.Visible)
                        {
                            // The upper limit is Maximum - LargeChange, the highest value a user
                            // can reach by dragging. For example, Maximum 100, LargeChange 10,
                            // Value 88 and SmallChange 5 give Min(90, 93) = 90. The outer Max(0,
                            // ...) keeps the result non-negative when Maximum is below
                            // LargeChange.
                            vScrollBar1.Value = Math.Max(0, Math.Min(vScrollBar1.Maximum - vScrollBar1.LargeChange, vScrollBar1.Value + vScrollBar1.SmallChange));
                            HandleScroll(sender, null);
                            pictureBoxZoom.Focus();
                        }
                    }
                    break;

                case Keys.Left:
                    if (e.Modifiers == Keys.Control)
                    {
                        if (!pictureBoxPerspective.Visible) break;

                        // scroll left
                        panelPerspective.HorizontalScroll.Value = Math.Max(panelPerspective.HorizontalScroll.Minimum, panelPerspective.HorizontalScroll.Value - panelPerspective.HorizontalScroll.SmallChange);
                    }
                    else
                    {
                        if (hScrollBar1.Visible &&
                            pictureBoxImage.Image != null &&
                            pictureBoxZoom.Visible)
                        {
                            // Mirrors the Up case on the horizontal bar, clamped at its Minimum.
                            hScrollBar1.Value = Math.Max(hScrollBar1.Minimum, hScrollBar1.Value - (hScrollBar1.SmallChange));
                            HandleScroll(sender, null);
                            pictureBoxZoom.Focus();
                        }
                    }
                    break;

                case Keys.Right:
                    if (e.Modifiers == Keys.Control)
                    {
                        if (!pictureBoxPerspective.Visible) break;

                        // scroll right
                        panelPerspective.HorizontalScroll.Value = Math.Max(panelPerspective.HorizontalScroll.Minimum, Math.Min(panelPerspective.HorizontalScroll.Maximum, panelPerspective.HorizontalScroll.Value + panelPerspective.HorizontalScroll.SmallChange));
                    }
                    else
                    {
                        if (hScrollBar1.Visible &&
                            pictureBoxImage.Image != null &&
                            pictureBoxZoom.Visible)
                        {
                            // Mirrors the Down case. For example, Maximum 200, LargeChange 50,
                            // Value 148 and SmallChange 5 stop at 150.
                            hScrollBar1.Value = Math.Max(0, Math.Min(hScrollBar1.Maximum - hScrollBar1.LargeChange, hScrollBar1.Value + hScrollBar1.SmallChange));
                            HandleScroll(sender, null);
                            pictureBoxZoom.Focus();
                        }
                    }
                    break;


                // Oemplus is the main-keyboard plus key and Add is the numeric-keypad one, so
                // either of them zooms.
                case Keys.Oemplus:
                case Keys.Add:
                    if (e.Modifiers == Keys.Control)
                    {
                        if (!pictureBoxPerspective.Visible) break;

                        // Ctrl with plus steps the perspective zoom, and its return value is
                        // ignored.
                        ZoomIn_Persp();
                    }
                    else
                    {
                        // The main image zooms in only while its pixel area is below times the
                        // area of ChangeSize. For example, ChangeSize 1000x800 and times 4 allow
                        // growth up to 3,200,000 pixels, and after that plus is ignored.
                        if (ZoomImageSize.Width * ZoomImageSize.Height < times * ChangeSize.Width * ChangeSize.Height) ZoomIn();
                    }
                    break;

                case Keys.Subtract:
                case Keys.OemMinus:
                    if (e.Modifiers == Keys.Control)
                    {
                        // Ctrl with minus zooms the perspective image only when it is visible.
                        // Without Ctrl, ZoomOut is called with no guard here, so any limit lies
                        // inside ZoomOut.
                        if (pictureBoxPerspective.Visible) ZoomOut_Persp();
                    }
                    else ZoomOut();

                    break;
            }

        }

        /// <summary>
        /// Picks the five figure sets of the active elevation (none, north, south, east or west)
        /// and passes them to the handler above. PRegions is passed for every view, so building
        /// regions are shared rather than kept per elevation. In the All view, keys are ignored and
        /// Handled stays unset.
        /// </summary>
        private void StandardForm_KeyUp(Object sender, KeyEventArgs e)
        {
            switch (CurrentViewType)
            {
                case ViewType.None:
                    StandardForm_KeyUp(sender, e, ref FObjectProy, ref FObject, ref FArea, ref FAreaRem, ref FLineList, ref PRegions);
                    break;
                case ViewType.North:
                    StandardForm_KeyUp(sender, e, ref FObjectProyN, ref FObjectN, ref FAreaN, ref FAreaRemN, ref FLineListN, ref PRegions);
                    break;
                case ViewType.South:
                    StandardForm_KeyUp(sender, e, ref FObjectProyS, ref FObjectS, ref FAreaS, ref FAreaRemS, ref FLineListS, ref PRegions);
                    break;
                case ViewType.East:
                    StandardForm_KeyUp(sender, e, ref FObjectProyE, ref FObjectE, ref FAreaE, ref FAreaRemE, ref FLineListE, ref PRegions);
                    break;
                case ViewType.West:
                    StandardForm_KeyUp(sender, e, ref FObjectProyW, ref FObjectW, ref FAreaW, ref FAreaRemW, ref FLineListW, ref PRegions);
                    break;
                case ViewType.All:
                    break;
            }

        }

        /// <summary>
        /// Marks only Left and Right as handled on key press, so the focused control's default
        /// handling of those keys is skipped. Up and Down pass through, and the actual arrow action
        /// happens on key release.
        /// </summary>
        private void StandardForm_KeyDown(Object sender, KeyEventArgs e)
        {

            switch (e.KeyCode)
            {
                case Keys.Left:
                case Keys.Right:
                    e.Handled = true;
                    break;
            }
        }

        //Confirm user really wants to close application
        private void StandardForm_FormClosing(object sender, FormClosingEventArgs e)
        {

            // 1 means the user cancelled the save prompt, so the form stays open. Any other result
            // lets the form close.
            if (requestUserAttentionForSaving(sender, e) == 1)
            {
                writeLog("--- Close Canceled");

                e.Cancel = true;
            }
        }

        /// <summary>
        /// The closing message is logged before sw is closed and disposed. The recent-files list is
        /// then saved through mruMenu and Application.Exit ends the message loop, which also closes
        /// any other open forms.
        /// </summary>
        private void StandardForm_FormClosed(object sender, FormClosedEventArgs e)
        {

            writeLog("-- Closing the Application");
            sw.Close();
            sw.Dispose();
            mruMenu.SaveToRegistry();
            Application.Exit();
        }

        /// <summary>
        /// Raises IncSize_Persp by 0.5 and repaints, but only while the factor is at most 5, so the
        /// highest value reached is 5.5. Returns true when a step was taken.
        /// </summary>
        private bool ZoomIn_Persp()
        {
            bool zoomed = false;

            if (IncSize_Persp <= 5)
            {
                writeLog("-- Increasing Persp Zoom");

                // The values between -1.5 and 1.0 are skipped: from -1.5 the next step is straight
                // to 1.0. For example, -2.0 → -1.5 → 1.0 → 1.5.
                if (IncSize_Persp == -1.5)
                {
                    IncSize_Persp = 1.0;
                }
                else
                {
                    IncSize_Persp += 0.5;
                }


                PaintPerspZoomImage();

                zoomed = true;
            }

            return zoomed;
        }

        /// <summary>
        /// Lowers IncSize_Persp by 0.5 while it is at least -10, so the lowest value reached is
        /// -10.5. Returns true when a step was taken.
        /// </summary>
        private bool ZoomOut_Persp()
        {
            bool zoomed = false;

            if (IncSize_Persp >= -10)
            {
                writeLog("-- Decreasing Persp Zoom");

                // The mirror of the jump in ZoomIn_Persp: 1.0 drops straight to -1.5, so 1.5 → 1.0
                // → -1.5 → -2.0.
                if (IncSize_Persp == 1.0)
                {
                    IncSize_Persp = -1.5;
                }
                else
                {
                    IncSize_Persp -= 0.5;
                }


                PaintPerspZoomImage();

                zoomed = true;
            }

            return zoomed;
        }

        /// <summary>
        /// Fills every menu item, button, label and tooltip caption from the resource manager rm
        /// under CultureClass.culture. It must run after the culture changes for the interface to
        /// follow. Several controls share a resource key and so show the same text.
        /// </summary>
        private void AdjustCulture()
        {
            this.Text = rm.GetString("String014", CultureClass.culture);
            fileToolStripMenuItem.Text = rm.GetString("String015", CultureClass.culture);
            openPictureToolStripMenuItemOld.Text = rm.GetString("String114", CultureClass.culture);
            openPictureToolStripMenuItem.Text = rm.GetString("String114", CultureClass.culture);
            // Some captions are joined from several resource strings, in the order they appear
            // here.
            openNSEWPictureToolStripMenuItem.Text = rm.GetString("String213", CultureClass.culture) + rm.GetString("String245", CultureClass.culture) + rm.GetString("String243", CultureClass.culture) + "...";
            openPictureFToolStripMenuItem.Text = rm.GetString("String214", CultureClass.culture);
            openResultsToolStripMenuItem.Text = rm.GetString("String069", CultureClass.culture);
            openKSXToolStripMenuItem.Text = rm.GetString("String080", CultureClass.culture);
            recentToolStripMenuItem.Text = rm.GetString("String238", CultureClass.culture);
            saveKSXToolStripMenuItem.Text = rm.GetString("String081", CultureClass.culture);
            saveResultsToolStripMenuItem.Text = rm.GetString("String019", CultureClass.culture);
            saveDetailToolStripMenuItem.Text = rm.GetString("String123", CultureClass.culture);
            declarationToolStripMenuItem.Text = rm.GetString("String170", CultureClass.culture);
            newDeclarationToolStripMenuItem.Text = rm.GetString("String215", CultureClass.culture);
            modifyDeclarationToolStripMenuItem.Text = rm.GetString("String216", CultureClass.culture);
            exitToolStripMenuItem.Text = rm.GetString("String020", CultureClass.culture);

            viewToolStripMenuItem.Text = rm.GetString("String021", CultureClass.culture);
            // The language menu item is labelled in the other language. The culture is switched to
            // the opposite one while String044 is read and then restored. The else branch always
            // ends on en-US, so any Language other than "日本語" leaves the culture set to en-US.
            if (CultureClass.Language == "日本語")
            {
                CultureClass.culture = CultureInfo.CreateSpecificCulture("en-US");
                languageToolStripMenuItem.Text = rm.GetString("String044", CultureClass.culture);
                CultureClass.culture = CultureInfo.CreateSpecificCulture("ja-JP");
            }
            else
            {
                CultureClass.culture = CultureInfo.CreateSpecificCulture("ja-JP");
                languageToolStripMenuItem.Text = rm.GetString("String044", CultureClass.culture);
                CultureClass.culture = CultureInfo.CreateSpecificCulture("en-US");
            }
            zoomToolStripMenuItem.Text = rm.GetString("String022", CultureClass.culture);
            showResultsToolStripMenuItem.Text = rm.GetString("String024", CultureClass.culture);
            showToolbarToolStripMenuItem.Text = rm.GetString("String025", CultureClass.culture);
            showPerspectiveToolStripMenuItem.Text = rm.GetString("String064", CultureClass.culture);
            rotateToolStripMenuItem.Text = rm.GetString("String175", CultureClass.culture);
            rotate90CWToolStripMenuItem.Text = rm.GetString("String176", CultureClass.culture);
            rotate90CCWToolStripMenuItem.Text = rm.GetString("String177", CultureClass.culture);
            rotate180ToolStripMenuItem.Text = rm.GetString("String178", CultureClass.culture);
            rotateFreeToolStripMenuItem.Text = rm.GetString("String179", CultureClass.culture);
            showSingleImageToolStripMenuItem.Text = rm.GetString("String204", CultureClass.culture);
            toolStripButtonF.ToolTipText = rm.GetString("String204", CultureClass.culture);
            toolStripMenuItemViewElevationType.Text = rm.GetString("String180", CultureClass.culture);
            northElevationToolStripMenuItem.Text = rm.GetString("String189", CultureClass.culture);
            toolStripButtonN.ToolTipText = rm.GetString("String189", CultureClass.culture);
            southElevationToolStripMenuItem.Text = rm.GetString("String190", CultureClass.culture);
            toolStripButtonS.ToolTipText = rm.GetString("String190", CultureClass.culture);
            eastElevationToolStripMenuItem.Text = rm.GetString("String191", CultureClass.culture);
            toolStripButtonE.ToolTipText = rm.GetString("String191", CultureClass.culture);
            westElevationToolStripMenuItem.Text = rm.GetString("String192", CultureClass.culture);
            toolStripButtonW.ToolTipText = rm.GetString("String192", CultureClass.culture);
            showAllElevationsToolStripMenuItem.Text = rm.GetString("String195", CultureClass.culture);
            selectToolStripMenuItem.Text = rm.GetString("String026", CultureClass.culture);
            selectScaleToolStripMenuItem.Text = rm.GetString("String027", CultureClass.culture);
            selectScaleWithPolygon4ToolStripMenuItem.Text = rm.GetString("String028", CultureClass.culture);
            selectScaleWithRectangleToolStripMenuItem.Text = rm.GetString("String029", CultureClass.culture);
            selectMeasuringAreaToolStripMenuItem.Text = rm.GetString("String030", CultureClass.culture);
            selectMeasuringAreaWithPolygonToolStripMenuItem.Text = rm.GetString("String031", CultureClass.culture);
            selectMeasuringAreaWithRectangleToolStripMenuItem.Text = rm.GetString("String029", CultureClass.culture);
            selectRemovingAreaToolStripMenuItem.Text = rm.GetString("String033", CultureClass.culture);
            selectRemovingAreaWithPolygonToolStripMenuItem.Text = rm.GetString("String031", CultureClass.culture);
            selectRemovingAreaWithRectangleToolStripMenuItem.Text = rm.GetString("String029", CultureClass.culture);
            selectRemovingAreaWithEllipseToolStripMenuItem.Text = rm.GetString("String034", CultureClass.culture);
            selectRemovingAreaWithRegionToolStripMenuItem.Text = rm.GetString("String047", CultureClass.culture);
            selectDistanceToolStripMenuItem.Text = rm.GetString("String035", CultureClass.culture);
            selectCutToolStripMenuItem.Text = rm.GetString("String217", CultureClass.culture);
            selectDistanceWithPolygonToolStripMenuItem.Text = rm.GetString("String137", CultureClass.culture);
            selectDistanceWithLinesToolStripMenuItem.Text = rm.GetString("String138", CultureClass.culture);
            calculateToolStripMenuItem.Text = rm.GetString("String100", CultureClass.culture);
            calculateRoofAreaToolStripMenuItem.Text = rm.GetString("String076", CultureClass.culture);
            calculateRoofDistanceToolStripMenuItem.Text = rm.GetString("String237", CultureClass.culture);
            calculateAreaToolStripMenuItem.Text = rm.GetString("String220", CultureClass.culture);
            calculateDistanceToolStripMenuItem.Text = rm.GetString("String041", CultureClass.culture);
            helpToolStripMenuItem.Text = rm.GetString("String042", CultureClass.culture);
            helpF1ToolStripMenuItem.Text = rm.GetString("String070", CultureClass.culture);
            helpAboutToolStripMenuItem.Text = rm.GetString("String043", CultureClass.culture);
            toolsToolStripMenuItem.Text = rm.GetString("String036", CultureClass.culture);
            toolsLensCorrectionToolStripMenuItem.Text = rm.GetString("String037", CultureClass.culture);
            toolsPerspCorrectionToolStripMenuItem.Text = rm.GetString("String038", CultureClass.culture);
            toolsSegmentationToolStripMenuItem.Text = rm.GetString("String065", CultureClass.culture);
            openKSXToolStripButton.Text = rm.GetString("String080", CultureClass.culture);
            openNSEWPictureToolStripButton.Text = rm.GetString("String213", CultureClass.culture) + rm.GetString("String243", CultureClass.culture) + rm.GetString("String244", CultureClass.culture);
            openNSEWPictureToolStripButton.ToolTipText = rm.GetString("String213", CultureClass.culture) + rm.GetString("String243", CultureClass.culture) + rm.GetString("String244", CultureClass.culture);
            openPictureFToolStripButton.Text = rm.GetString("String114", CultureClass.culture) + rm.GetString("String214", CultureClass.culture);
            openPictureFToolStripButton.ToolTipText = rm.GetString("String210", CultureClass.culture) + "(" + rm.GetString("String243", CultureClass.culture) + ")" + rm.GetString("String241", CultureClass.culture);
            saveKSXToolStripButton.Text = rm.GetString("String081", CultureClass.culture);
            showResultsToolStripButton.Text = rm.GetString("String024", CultureClass.culture);
            toolStripButtonHand.Text = rm.GetString("String148", CultureClass.culture);
            rotateFreeToolStripButton.Text = rm.GetString("String175", CultureClass.culture);
            zoomToolStripButton.Text = rm.GetString("String022", CultureClass.culture);
            segmentationToolStripButton.Text = rm.GetString("String065", CultureClass.culture);
            selectScaleToolStripButton.Text = rm.GetString("String027", CultureClass.culture);
            selectScaleWithPolygon4ToolStripButton.Text = rm.GetString("String028", CultureClass.culture);
            selectScaleWithRectangleToolStripButton.Text = rm.GetString("String029", CultureClass.culture);
            selectMeasuringAreaToolStripButton.Text = rm.GetString("String030", CultureClass.culture);
            selectMeasuringAreaWithPolygonToolStripButton.Text = rm.GetString("String031", CultureClass.culture);
            selectMeasuringAreaWithRectangleToolStripButton.Text = rm.GetString("String029", CultureClass.culture);
            selectRemovingAreaToolStripButton.Text = rm.GetString("String033", CultureClass.culture);
            selectRemovingAreaWithPolygonToolStripButton.Text = rm.GetString("String031", CultureClass.culture);
            selectRemovingAreaWithRectangleToolStripButton.Text = rm.GetString("String029", CultureClass.culture);
            selectRemovingAreaWithEllipseToolStripButton.Text = rm.GetString("String034", CultureClass.culture);
            selectRemovingAreaWithRegionToolStripButton.Text = rm.GetString("String047", CultureClass.culture);
            selectCutToolStripButton.Text = rm.GetString("String217", CultureClass.culture);
            rotateByLineToolStripMenuItem.Text = rm.GetString("String182", CultureClass.culture);
            rotateByLineToolStripButton.ToolTipText = rm.GetString("String182", CultureClass.culture);
            selectDistanceToolStripMenuButton.ToolTipText = rm.GetString("String035", CultureClass.culture);
            selectDistanceWithPolygonToolStripButton.Text = rm.GetString("String137", CultureClass.culture);
            selectDistanceWithLinesToolStripButton.Text = rm.GetString("String138", CultureClass.culture);
            calculateAreaToolStripButton.Text = rm.GetString("String220", CultureClass.culture);
            calculateDistanceToolStripButton.Text = rm.GetString("String041", CultureClass.culture);
            helpToolStripButton.Text = rm.GetString("String042", CultureClass.culture);
            aboutToolStripButton.Text = rm.GetString("String043", CultureClass.culture);
            // The results text is rebuilt with the new headings only when PictureFileName is
            // non-empty. Otherwise the box keeps its current content.
            if (PictureFileName != string.Empty) FillTextBoxWithResults(textBoxResults, rm.GetString("String060", CultureClass.culture), rm.GetString("String067", CultureClass.culture));
            saveImageToolStripMenuItem.Text = rm.GetString("String095", CultureClass.culture);
            saveImageToolStripButton.Text = rm.GetString("String095", CultureClass.culture);
            savePerspToolStripMenuItem.Text = rm.GetString("String203", CultureClass.culture);
            calculateRoofAreaToolStripButton.Text = rm.GetString("String076", CultureClass.culture);
            calculateRoofDistanceToolStripButton.Text = rm.GetString("String237", CultureClass.culture);
            changeToolStripMenuItem.Text = rm.GetString("String099", CultureClass.culture);
            changeDrawingToolStripButton.Text = rm.GetString("String075", CultureClass.culture);
            changeDrawingToolStripMenuItem.Text = rm.GetString("String075", CultureClass.culture);
            changePhotoToolStripButton.Text = rm.GetString("String039", CultureClass.culture);
            changePhotoToolStripMenuItem.Text = rm.GetString("String039", CultureClass.culture);
            changeToolStripButton.Text = rm.GetString("String075", CultureClass.culture);
            label1.Text = rm.GetString("String096", CultureClass.culture);
            label2.Text = rm.GetString("String060", CultureClass.culture);
            label3.Text = rm.GetString("String105", CultureClass.culture);
            label4.Text = rm.GetString("String106", CultureClass.culture);
            label5.Text = rm.GetString("String046", CultureClass.culture);
            label6.Text = rm.GetString("String049", CultureClass.culture);
            label7.Text = rm.GetString("String050", CultureClass.culture);
            label8.Text = rm.GetString("String050", CultureClass.culture);
            label9.Text = rm.GetString("String049", CultureClass.culture);
            label10.Text = rm.GetString("String046", CultureClass.culture);
            changePartButton1.Text = rm.GetString("String102", CultureClass.culture);
            changePartLabel.Text = rm.GetString("String103", CultureClass.culture);
            deleteResultButton.Text = rm.GetString("String109", CultureClass.culture);
            deleteResultLabel.Text = rm.GetString("String110", CultureClass.culture);
            captionPersImageLabel.Text = rm.GetString("String108", CultureClass.culture);
            saveInitialPartButton.Text = rm.GetString("String116", CultureClass.culture);
            toolStripButton4Views.ToolTipText = rm.GetString("String195", CultureClass.culture);
            scaleChange.Text = rm.GetString("String200", CultureClass.culture);
            modifyContextMenuStrip.Text = rm.GetString("String236", CultureClass.culture);
            modifyResultName.Text = rm.GetString("String232", CultureClass.culture);
            modifyMeasuredArea.Text = rm.GetString("String233", CultureClass.culture);
            modifyRemovedArea.Text = rm.GetString("String234", CultureClass.culture);
            modifyBuildingParts.Text = rm.GetString("String235", CultureClass.culture);
        }

        /// <summary>
        /// A click in the results box moves focus forward to the next control in tab order, so the
        /// box never keeps keyboard focus.
        /// </summary>
        private void textBoxResults_MouseClick(Object sender, MouseEventArgs e)
        {
            Control c = this.GetNextControl(textBoxResults, true);

            c.Focus();
        }

        public void FillTextBoxWithResults(TextBox TBox, string HeaderResults, string HeaderImage)
        {
            // The box is cleared and then refilled with the whole text from
            // Measurements.GetValuesInString, built with the two given headings, so earlier
            // content never remains.
            TBox.Clear();
            TBox.Text = Measurements.GetValuesInString(HeaderResults, HeaderImage);
            TBox.SelectionStart = TBox.Text.Length;  // moves caret to the end, so that when results are created, one sees recently added entries rather then the first one
            TBox.ScrollToCaret();
        }

        /// <summary>
        /// Each call replaces roofAngleDataSet with a new DataSet and loads both the schema and the
        /// data from RoofAngleData.xml. The path is relative to the current working directory, not
        /// to the executable.
        /// </summary>
        private void readRoofAngleData()
        {
            roofAngleDataSet = new DataSet();
            try
            {
                roofAngleDataSet.ReadXmlSchema(".\\RoofAngleData.xml");
                roofAngleDataSet.ReadXml(".\\RoofAngleData.xml");
            }
            catch (FileNotFoundException FNF)
            {
                // FileNotFoundException derives from IOException, so this catch must come before
                // the IOException one. In the reverse order the code would not compile.
                MessageBox.Show(rm.GetString("String079", CultureClass.culture), rm.GetString("String014", CultureClass.culture), MessageBoxButtons.OK, MessageBoxIcon.Error);
                writeLog("Error in readRoofAngleData " + FNF.Message);
            }
            catch (IOException e)
            {
                // Each failure shows its own error message box and writes the exception message to
                // the log. roofAngleDataSet then stays the new DataSet rather than null.
                MessageBox.Show(rm.GetString("String091", CultureClass.culture), rm.GetString("String014", CultureClass.culture), MessageBoxButtons.OK, MessageBoxIcon.Error);
                writeLog("Error in readRoofAngleData " + e.Message);
            }
            catch (UnauthorizedAccessException e)
            {
                // UnauthorizedAccessException is not an IOException, so it needs its own catch.
                // Exceptions of any other type are not caught here and propagate to the caller.
                MessageBox.Show(rm.GetString("String092", CultureClass.culture), rm.GetString("String014", CultureClass.culture), MessageBoxButtons.OK, MessageBoxIcon.Error);
                writeLog("Error in readRoofAngleData " + e.Message);
            }
        }
    }
}
