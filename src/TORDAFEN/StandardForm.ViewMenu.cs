/*
 * Handles menu and toolbar actions for up to five photos: a single picture and four elevations
 * (north, south, east, west). Each photo has its own reference measurement object, area,
 * removed-area and line lists. Switching views copies the chosen source bitmap into ActualPicture
 * and reopens the zoom view. It then refreshes the scale text boxes, menu states and perspective
 * panel from that view's reference object. The elevations can be tiled into one cached composite,
 * and saving tags each present picture with its view name and base-area data before handing
 * everything to KSXFileClass.SaveKSX.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Resources;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;

using System.Data;
using System.Data.Odbc;
using System.Xml.XPath;
using System.Xml.Xsl;

using PdfiumViewer;

using Microsoft.Win32;

#endregion

namespace TORDAFEN {
    /// <summary>
    /// Public class STANDARDFORM
    /// </summary>
    public partial class StandardForm : System.Windows.Forms.Form {

        /// <summary>
        /// Releases the picture and measurement state passed by the caller. Each argument is
        /// checked for null first, so any subset of them may be missing.
        /// </summary>
        static void ClearData(ref System.Drawing.Bitmap oPicture, ref MeasureObject foProy, ref MeasureObject fo, ref System.Drawing.Bitmap pPicture, ref MeasureArea fa, ref PictureRegions pr, ref MeasureRemArea ar, ref MeasureLineList fll) {
            // The first picture is disposed and the caller's variable is set to null through the
            // ref parameter, so later null checks on it see that it is gone.
            if (oPicture != null) {
                oPicture.Dispose();
                oPicture = null;
            }
            if (foProy != null) {
                // Measurement containers are emptied in place with DeletteAll rather than
                // replaced, so the caller keeps the same object instances.
                foProy.DeletteAll();
            }
            if (fo != null) {
                fo.DeletteAll();
            }
            if (pPicture != null) {
                // The second picture is disposed, but the caller's variable still holds the
                // disposed bitmap after this call.
                pPicture.Dispose();
            }
            if (fa != null) {
                fa.DeletteAll();
            }
            if (pr != null) {
                pr.DeleteAll();
            }
            if (ar != null) {
                ar.DeletteAll();
            }
            if (fll != null) {
                fll.DeletteAll();
            }
        }

        /// <summary>
        /// Rebuilds a reference measurement object from text lines. lines[1] holds the colour as
        /// "a,r,g,b", lines[2] the shape kind and lines[3] the point count Num. The next Num lines
        /// hold "x,y" points, followed by width and height; lines[0] is not read. Example: with Num
        /// = 4, points come from lines[4] to lines[7], width from lines[8] and height from
        /// lines[9]. A missing line raises IndexOutOfRangeException, and a malformed number raises
        /// a parse exception.
        /// </summary>
        private TORDAFEN.MeasureObject getObject(string[] lines) {
            MeasureObject result = null;
            string[] colorStrings;
            Color measColor;
            string[] strData;
            int Num;
            /* Color */
            colorStrings = lines[1].Split(',');
            // FromArgb takes alpha, red, green, blue in that order. Each value must be 0–255, or
            // it throws ArgumentException.
            measColor = System.Drawing.Color.FromArgb(Int32.Parse(colorStrings[0]), Int32.Parse(colorStrings[1]), Int32.Parse(colorStrings[2]), Int32.Parse(colorStrings[3]));
            /* Num of points */
            Num = Int32.Parse(lines[3]);

            // Only the exact, case-sensitive text "Rect" selects a rectangle; any other value
            // produces a four-point polygon.
            if (lines[2].Equals("Rect")) {
                result = new MeasureObjectRectangle(measColor);
                int counter = 0;
                String[] startPoint = lines[4 + counter].Split(',');
                // Adding the start point to the rectangle must leave at least four points, because
                // RemoveRange(1, 3) then cuts the list back to the first point only; with fewer
                // points it throws.
                result.AddPoint(Int32.Parse(startPoint[0]), Int32.Parse(startPoint[1]));
                result.Points.RemoveRange(1, 3);
                // The remaining Num - 1 stored points are appended straight to Points, bypassing
                // AddPoint, so the saved corners are restored as they were written.
                for (counter = 1; counter < Num; counter++) {
                    strData = lines[4 + counter].Split(',');
                    result.Points.Add(new System.Drawing.Point(Int32.Parse(strData[0]), Int32.Parse(strData[1])));
                }
            } else {
                result = new MeasureObjectPolygon4(measColor);
                // Polygon points go through AddPoint one by one, in file order.
                for (int i = 0; i < Num; i++) {
                    strData = lines[4 + i].Split(',');
                    result.AddPoint(Int32.Parse(strData[0]), Int32.Parse(strData[1]));
                }
            }
            // Width and height sit on the two lines right after the last point line. float.Parse
            // uses the current culture's number format.
            result.Width = float.Parse(lines[4 + Num]);
            result.Height = float.Parse(lines[4 + Num + 1]);
            // Marks the object as carrying real dimensions;
            // selectScaleWithPolygon4ToolStripMenuItem_Click asks for confirmation before
            // replacing such an object.
            result.HasDimentions = true;
            return result;
        }

        /// <summary>
        /// Saves every loaded picture into one KSX file. Pictures are added in the fixed order
        /// single, north, south, east, west, and missing ones are skipped, so list positions depend
        /// on which views exist.
        /// </summary>
        void saveKSXToolStripMenuItem_Click(object sender, System.EventArgs e) {

            /* Set the saving variables */
            saveFileDialog1.Filter = "KSX (*.ksx)|*.ksx";
            // Suggested name is the picture file name without extension, an underscore, a
            // localised resource text and today's date as yyyyMMdd, e.g. "house.jpg" becomes
            // "house_" + text + eight date digits.
            saveFileDialog1.FileName = System.IO.Path.GetFileNameWithoutExtension(PictureFileName) + "_" + rm.GetString("String107", CultureClass.culture) + System.DateTime.Today.ToString("yyyyMMdd");
            saveFileDialog1.Title = rm.GetString("String081", CultureClass.culture);

            // Lets the dialog put the process's current directory back after it closes.
            saveFileDialog1.RestoreDirectory = true;

            /* Save the new KSX file */
            if ((this.saveFileDialog1.ShowDialog() == DialogResult.OK) && (!this.saveFileDialog1.FileName.Equals(""))) {
                // Reached only when the user confirms the dialog and the chosen name is not empty.
                List<System.Drawing.Image> imageFiles = new List<System.Drawing.Image>();
                string strFullPath = this.saveFileDialog1.FileName;


                // Each view block adds a taggable copy of its picture and writes the view name
                // into the ViewTagId property. If the view has a reference object, it writes the
                // tag again with the object's base-area data appended.
                if (this.SinglePicture != null) {
                    imageFiles.Add(KSXFileClass.TaggableImage(this.SinglePicture));

                    // PropertyItem has no public constructor, so an uninitialised instance is
                    // created and every needed field is filled by hand.
                    PropertyItem myPropertyItem = (PropertyItem)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(PropertyItem));
                    myPropertyItem.Id = KSXFileClass.ViewTagId;
                    // Type 2 is the GDI+ ASCII property type, matching the ASCII bytes written
                    // below.
                    myPropertyItem.Type = 2;
                    string strData = "SinglePicture\n";

                    // Len equals the string length because Encoding.ASCII writes one byte per
                    // character; any non-ASCII character would be written as '?'.
                    myPropertyItem.Len = strData.Length;
                    myPropertyItem.Value = System.Text.Encoding.ASCII.GetBytes(strData);

                    // Count - 1 addresses the image just added, whatever views were skipped before
                    // it.
                    int imageLastIndex = imageFiles.Count - 1;
                    imageFiles[imageLastIndex].SetPropertyItem(myPropertyItem);

                    // Setting a property with the same Id again replaces the name-only tag, so the
                    // image ends up with one tag holding name plus data.
                    if (this.FObject != null) {
                        strData = strData + this.FObject.getBaseAreaData();

                        myPropertyItem.Len = strData.Length;
                        myPropertyItem.Value = System.Text.Encoding.ASCII.GetBytes(strData);
                        imageFiles[imageLastIndex].SetPropertyItem(myPropertyItem);
                    }
                }

                // North elevation, tagged "NorthPicture" and optionally extended with FObjectN's
                // base-area data.
                if (this.NorthPicture != null) {
                    imageFiles.Add(KSXFileClass.TaggableImage(this.NorthPicture));

                    PropertyItem myPropertyItem = (PropertyItem)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(PropertyItem));
                    myPropertyItem.Id = KSXFileClass.ViewTagId;
                    myPropertyItem.Type = 2;
                    string strData = "NorthPicture\n";

                    myPropertyItem.Len = strData.Length;
                    myPropertyItem.Value = System.Text.Encoding.ASCII.GetBytes(strData);

                    int imageLastIndex = imageFiles.Count - 1;
                    imageFiles[imageLastIndex].SetPropertyItem(myPropertyItem);

                    if (this.FObjectN != null) {
                        strData = strData + this.FObjectN.getBaseAreaData();

                        myPropertyItem.Len = strData.Length;
                        myPropertyItem.Value = System.Text.Encoding.ASCII.GetBytes(strData);
                        imageFiles[imageLastIndex].SetPropertyItem(myPropertyItem);
                    }
                }

                // South elevation; the index is taken before the text is built, which gives the
                // same result as in the blocks above.
                if (this.SouthPicture != null) {
                    imageFiles.Add(KSXFileClass.TaggableImage(this.SouthPicture));

                    PropertyItem myPropertyItem = (PropertyItem)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(PropertyItem));
                    myPropertyItem.Id = KSXFileClass.ViewTagId;
                    myPropertyItem.Type = 2;
                    int imageLastIndex = imageFiles.Count - 1;
                    string strData = "SouthPicture\n";

                    myPropertyItem.Len = strData.Length;
                    myPropertyItem.Value = System.Text.Encoding.ASCII.GetBytes(strData);
                    imageFiles[imageLastIndex].SetPropertyItem(myPropertyItem);

                    if (this.FObjectS != null) {
                        strData = strData + this.FObjectS.getBaseAreaData();

                        myPropertyItem.Len = strData.Length;
                        myPropertyItem.Value = System.Text.Encoding.ASCII.GetBytes(strData);
                        imageFiles[imageLastIndex].SetPropertyItem(myPropertyItem);
                    }
                }

                // East elevation, tagged "EastPicture" with FObjectE's data when present.
                if (this.EastPicture != null) {
                    imageFiles.Add(KSXFileClass.TaggableImage(this.EastPicture));

                    PropertyItem myPropertyItem = (PropertyItem)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(PropertyItem));
                    myPropertyItem.Id = KSXFileClass.ViewTagId;
                    myPropertyItem.Type = 2;
                    int imageLastIndex = imageFiles.Count - 1;
                    string strData = "EastPicture\n";

                    myPropertyItem.Len = strData.Length;
                    myPropertyItem.Value = System.Text.Encoding.ASCII.GetBytes(strData);
                    imageFiles[imageLastIndex].SetPropertyItem(myPropertyItem);

                    if (this.FObjectE != null) {
                        strData = strData + this.FObjectE.getBaseAreaData();

                        myPropertyItem.Len = strData.Length;
                        myPropertyItem.Value = System.Text.Encoding.ASCII.GetBytes(strData);
                        imageFiles[imageLastIndex].SetPropertyItem(myPropertyItem);
                    }
                }

                // West elevation, the last image in the list when it exists.
                if (this.WestPicture != null) {
                    imageFiles.Add(KSXFileClass.TaggableImage(this.WestPicture));

                    PropertyItem myPropertyItem = (PropertyItem)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(PropertyItem));
                    myPropertyItem.Id = KSXFileClass.ViewTagId;
                    myPropertyItem.Type = 2;
                    int imageLastIndex = imageFiles.Count - 1;
                    string strData = "WestPicture\n";

                    myPropertyItem.Len = strData.Length;
                    myPropertyItem.Value = System.Text.Encoding.ASCII.GetBytes(strData);
                    imageFiles[imageLastIndex].SetPropertyItem(myPropertyItem);

                    if (this.FObjectW != null) {
                        strData = strData + this.FObjectW.getBaseAreaData();

                        myPropertyItem.Len = strData.Length;
                        myPropertyItem.Value = System.Text.Encoding.ASCII.GetBytes(strData);
                        imageFiles[imageLastIndex].SetPropertyItem(myPropertyItem);
                    }
                }
                MeasureResultFile mResult = new MeasureResultFile();

                // The measurement results are gathered from the form's current data; the object
                // created just above is replaced by this result.
                mResult = GetMeasureResultFileWithData();
                // The parts list and declaration list are written together with the tagged images
                // and the results.
                KSXFileClass.SaveKSX(strFullPath, imageFiles, this.PartList, mResult, this.DeclarationList);
                // The path enters the recent-files menu only after SaveKSX has returned without
                // throwing.
                mruMenu.AddFile(strFullPath);
            }
        }

        /// <summary>
        /// Logs the closing and closes the form, which runs the form's normal closing events.
        /// </summary>
        private void exitToolStripMenuItem_Click(object sender, System.EventArgs e) {
            writeLog("-- Closing the Application ");
            this.Close();
        }

        /// <summary>
        /// Takes the language name from the menu item's own text, applies it through AdjustCulture
        /// and only then logs the new value.
        /// </summary>
        void languageToolStripMenuItem_Click(object sender, System.EventArgs e) {

            CultureClass.Language = languageToolStripMenuItem.Text;
            AdjustCulture();
            writeLog("-- Changing language to: " + CultureClass.Language);
        }

        /// <summary>
        /// Toggles the zoom view for the current picture; nothing happens, including the check
        /// marks, when no picture is loaded.
        /// </summary>
        private void zoomToolStripMenuItem_Click(object sender, EventArgs e) {
            if (ActualPicture != null) {
                if (!pictureBoxZoom.Visible) {
                    panelZoom.Visible = true;
                    // The middle point and zoom variables must be computed first, because
                    // painting, the transform matrices and the scroll bars all read
                    // ZoomRect_OrigImage and the sizes they produce.
                    CalculateZoomMiddlePoint(true);
                    CalculateZoomVariablesWithActualPicture();
                    PaintActualPictureInZoom();
                    // Builds the pair of matrices that map points between original-image and
                    // zoom-box coordinates; mouse and drawing code use them to translate
                    // positions.
                    Utils.CreateTMatrix(pictureBoxZoom, ZoomRect_OrigImage, ref TMatrix_OrigToZoomPoints, ref TMatrix_ZoomToOrigPoints);
                    PaintZoomScrollBars();
                    CalculateZoomVisualPercentWithActualPicture();
                    pictureBoxZoom.Visible = true;
                    pictureBoxZoom.Focus();
                } else {
                    // Hiding resets the visual percentage and disposes the zoom image, so the next
                    // show repaints it from scratch.
                    this.ZoomVisualPercent = 0;
                    panelZoom.Visible = false;
                    pictureBoxZoom.Image.Dispose();
                    pictureBoxZoom.Image = null;
                }
                // Both check marks are inverted rather than set, so they stay in step only while
                // they start equal; OpenZoom sets both to true.
                zoomToolStripMenuItem.Checked = !zoomToolStripMenuItem.Checked;
                zoomToolStripButton.Checked = !zoomToolStripButton.Checked;
            }
        }

        /// <summary>
        /// Flips the results panel's visibility and keeps the menu check mark equal to it.
        /// </summary>
        private void showResultsToolStripMenuItem_Click(object sender, EventArgs e) {
            writeLog("-- showResultsToolStripMenuItem_Click ");
            if (showResultsToolStripMenuItem.Checked) {
                panelResults.Visible = false;
                showResultsToolStripMenuItem.Checked = false;
            } else {
                panelResults.Visible = true;
                showResultsToolStripMenuItem.Checked = true;
            }
        }

        /// <summary>
        /// Flips the main toolbar's visibility and keeps the menu check mark equal to it.
        /// </summary>
        private void showToolbarToolStripMenuItem_Click(object sender, EventArgs e) {
            writeLog("-- showToolbarToolStripMenuItem_Click ");
            if (showToolbarToolStripMenuItem.Checked) {
                toolStrip1.Visible = false;
                showToolbarToolStripMenuItem.Checked = false;
            } else {
                toolStrip1.Visible = true;
                showToolbarToolStripMenuItem.Checked = true;
            }
        }

        /// <summary>
        /// The menu check mark decides the direction: checked hides the perspective panel,
        /// unchecked shows it without resetting its zoom step.
        /// </summary>
        private void showPerspectiveToolStripMenuItem_Click(object sender, EventArgs e) {
            if (showPerspectiveToolStripMenuItem.Checked) {
                HidePerspectivePictureBox();
            } else {
                ShowPerspectivePictureBox(false);
            }
        }
        /// <summary>
        /// Shows the perspective image panel. When updateSize is true, the zoom step IncSize_Persp
        /// goes back to 1 before painting.
        /// </summary>
        private void ShowPerspectivePictureBox(bool updateSize) {
            showPerspectiveToolStripMenuItem.Checked = true;
            if (updateSize) {
                IncSize_Persp = 1;
            }
            // Scroll arrows move the perspective view by 10 pixels per click.
            panelPerspective.VerticalScroll.SmallChange = 10;
            panelPerspective.HorizontalScroll.SmallChange = 10;
            PaintPerspZoomImage();
            panelPerspective.Visible = true;
            // Places the caption label 5 pixels above the panel, left-aligned with it; only the
            // location changes, not the size.
            captionPersImageLabel.SetBounds(panelPerspective.Location.X, panelPerspective.Location.Y - captionPersImageLabel.Height - 5, captionPersImageLabel.Width, captionPersImageLabel.Height, BoundsSpecified.Location);
            captionPersImageLabel.Visible = true;
            // Zooms out step by step until the picture fits the panel's client area. The loop
            // stops early when ZoomOut_Persp returns false, so it cannot spin forever at the
            // smallest size.
            while (pictureBoxPerspective.Width > panelPerspective.ClientSize.Width || pictureBoxPerspective.Height > panelPerspective.ClientSize.Height) {
                if (!ZoomOut_Persp()) break;
            }
        }
        /// <summary>
        /// Hides the perspective panel and caption, disposes the shown image and clears the menu
        /// check mark.
        /// </summary>
        private void HidePerspectivePictureBox() {
            panelPerspective.Visible = false;
            if (pictureBoxPerspective.Image != null) {
                pictureBoxPerspective.Image.Dispose();
            }
            showPerspectiveToolStripMenuItem.Checked = false;
            captionPersImageLabel.Visible = false;
        }

        /// <summary>
        /// Switches to the single-picture view. The toolbar buttons act as a radio group: F is
        /// checked and every other view button is cleared.
        /// </summary>
        private void showSingleImageToolStripMenuItem_Click(object sender, System.EventArgs e) {
            this.CurrentViewType = ViewType.None;
            if (!toolStripButtonF.Checked) {
                toolStripButtonF.Checked = true;
            }
            if (toolStripButtonN.Checked) {
                toolStripButtonN.Checked = false;
            }
            if (toolStripButtonS.Checked) {
                toolStripButtonS.Checked = false;
            }
            if (toolStripButtonE.Checked) {
                toolStripButtonE.Checked = false;
            }
            if (toolStripButtonW.Checked) {
                toolStripButtonW.Checked = false;
            }
            if (toolStripButton4Views.Checked) {
                toolStripButton4Views.Checked = false;
            }
            // If no single picture is loaded, only the view type and buttons change; the displayed
            // image stays as it was.
            if (this.SinglePicture != null) {
                if (this.ActualPicture != null) {
                    this.ActualPicture.Dispose();
                }
                // new Bitmap(image) makes a separate copy, so disposing ActualPicture later never
                // touches SinglePicture.
                this.ActualPicture = new System.Drawing.Bitmap(this.SinglePicture);
                this.pictureBoxImage.Image = this.ActualPicture;
                // Any drawing or selection mode in progress is cancelled for the new view.
                this.FunctionInt = FUNCTION_NOTHING;

                setCursor(Cursors.Default);

                // Opens zoom at the largest step that fits, before the scale fields are filled.
                OpenZoom();

                // With a reference object, its dimensions fill the base width and height boxes and
                // scale editing is enabled.
                if (this.FObject != null) {
                    this.textBoxBaseW.Text = this.FObject.Width.ToString();
                    this.textBoxBaseH.Text = this.FObject.Height.ToString();
                    this.scaleChange.Enabled = true;
                    setCursor(Cursors.Default);
                    ObjectSelection_MenuOptionsStatus();
                    // In Photo menu mode the perspective matrix is computed before the image that
                    // depends on it, and an open perspective panel is repainted.
                    if (CurrentMenuType == MenuType.Photo) {
                        this.CalculatePerspective_Matrix(this.FObject);
                        this.CalculatePerspective_Image(this.FObject);
                        if (this.panelPerspective.Visible) {
                            ShowPerspectivePictureBox(false);
                        }
                    }
                } else {
                    // Without a reference object, the scale boxes are cleared, scale editing is
                    // disabled and any perspective panel is closed, since there is nothing to
                    // rectify.
                    this.textBoxBaseW.Text = "";
                    this.textBoxBaseH.Text = "";
                    this.scaleChange.Enabled = false;
                    setCursor(Cursors.Default);
                    OpenPicture_MenuOptionsStatus();
                    if (this.panelPerspective.Visible) {
                        HidePerspectivePictureBox();
                    }
                }
            }
        }

        /// <summary>
        /// Shows the zoom view, shrinking the zoom step until the zoomed image fits the zoom box,
        /// then paints it and checks both zoom controls.
        /// </summary>
        void OpenZoom() {
            IncSize = 1;
            panelZoom.Visible = true;
            CalculateZoomMiddlePoint(true);
            CalculateZoomVariablesWithActualPicture();

            // The step sequence skips 0 and -1: it goes 1, -2, -3, -4 and so on, recomputing the
            // middle point and sizes each time. Example: if step 1 and step -2 both overflow but
            // -3 fits, the loop ends with IncSize = -3.
            while ((ZoomImageSize.Width > pictureBoxZoom.Width) || (ZoomImageSize.Height > pictureBoxZoom.Height)) {
                if (IncSize == 1) {
                    IncSize = -2;
                } else {
                    IncSize = IncSize - 1;
                }
                CalculateZoomMiddlePoint(true);
                CalculateZoomVariablesWithActualPicture();
            }

            // Painting, matrices, scroll bars and percentage follow the same order as in
            // zoomToolStripMenuItem_Click, since each uses values set by the step before.
            PaintActualPictureInZoom();

            Utils.CreateTMatrix(pictureBoxZoom, ZoomRect_OrigImage, ref TMatrix_OrigToZoomPoints, ref TMatrix_ZoomToOrigPoints);

            PaintZoomScrollBars();

            CalculateZoomVisualPercentWithActualPicture();

            pictureBoxZoom.Visible = true;
            // Both check marks are set, not toggled, so after OpenZoom they agree.
            zoomToolStripMenuItem.Checked = true;
            zoomToolStripButton.Checked = true;
        }

        /// <summary>
        /// Same flow as the single-picture view but for NorthPicture and FObjectN, with only button
        /// N checked.
        /// </summary>
        private void northElevationToolStripMenuItem_Click(object sender, System.EventArgs e) {
            this.CurrentViewType = ViewType.North;
            if (toolStripButtonF.Checked) {
                toolStripButtonF.Checked = false;
            }
            if (!toolStripButtonN.Checked) {
                toolStripButtonN.Checked = true;
            }
            if (toolStripButtonS.Checked) {
                toolStripButtonS.Checked = false;
            }
            if (toolStripButtonE.Checked) {
                toolStripButtonE.Checked = false;
            }
            if (toolStripButtonW.Checked) {
                toolStripButtonW.Checked = false;
            }
            if (toolStripButton4Views.Checked) {
                toolStripButton4Views.Checked = false;
            }
            if (this.NorthPicture != null) {
                if (this.ActualPicture != null) {
                    this.ActualPicture.Dispose();
                }
                this.ActualPicture = new System.Drawing.Bitmap(this.NorthPicture);
                this.pictureBoxImage.Image = this.ActualPicture;
                this.FunctionInt = FUNCTION_NOTHING;

                setCursor(Cursors.Default);

                OpenZoom();

                if (this.FObjectN != null) {
                    this.textBoxBaseW.Text = this.FObjectN.Width.ToString();
                    this.textBoxBaseH.Text = this.FObjectN.Height.ToString();
                    this.scaleChange.Enabled = true;
                    setCursor(Cursors.Default);
                    ObjectSelection_MenuOptionsStatus();
                    if (CurrentMenuType == MenuType.Photo) {
                        this.CalculatePerspective_Matrix(this.FObjectN);
                        this.CalculatePerspective_Image(this.FObjectN);
                        if (this.panelPerspective.Visible) {
                            ShowPerspectivePictureBox(false);
                        }
                    }
                } else {
                    this.textBoxBaseW.Text = "";
                    this.textBoxBaseH.Text = "";
                    this.scaleChange.Enabled = false;
                    setCursor(Cursors.Default);
                    OpenPicture_MenuOptionsStatus();
                    if (this.panelPerspective.Visible) {
                        HidePerspectivePictureBox();
                    }
                }
            }

        }

        /// <summary>
        /// Same flow for SouthPicture and FObjectS, with only button S checked.
        /// </summary>
        private void southElevationToolStripMenuItem_Click(object sender, System.EventArgs e) {
            this.CurrentViewType = ViewType.South;
            if (toolStripButtonF.Checked) {
                toolStripButtonF.Checked = false;
            }
            if (toolStripButtonN.Checked) {
                toolStripButtonN.Checked = false;
            }
            if (!toolStripButtonS.Checked) {
                toolStripButtonS.Checked = true;
            }
            if (toolStripButtonE.Checked) {
                toolStripButtonE.Checked = false;
            }
            if (toolStripButtonW.Checked) {
                toolStripButtonW.Checked = false;
            }
            if (toolStripButton4Views.Checked) {
                toolStripButton4Views.Checked = false;
            }
            if (this.SouthPicture != null) {
                if (this.ActualPicture != null) {
                    this.ActualPicture.Dispose();
                }
                this.ActualPicture = new System.Drawing.Bitmap(this.SouthPicture);
                this.pictureBoxImage.Image = this.ActualPicture;
                this.FunctionInt = FUNCTION_NOTHING;

                setCursor(Cursors.Default);

                OpenZoom();

                if (this.FObjectS != null) {
                    this.textBoxBaseW.Text = this.FObjectS.Width.ToString();
                    this.textBoxBaseH.Text = this.FObjectS.Height.ToString();
                    this.scaleChange.Enabled = true;
                    setCursor(Cursors.Default);
                    ObjectSelection_MenuOptionsStatus();
                    if (CurrentMenuType == MenuType.Photo) {
                        this.CalculatePerspective_Matrix(this.FObjectS);
                        this.CalculatePerspective_Image(this.FObjectS);
                        if (this.panelPerspective.Visible) {
                            ShowPerspectivePictureBox(false);
                        }
                    }
                } else {
                    this.textBoxBaseW.Text = "";
                    this.textBoxBaseH.Text = "";
                    this.scaleChange.Enabled = false;
                    setCursor(Cursors.Default);
                    OpenPicture_MenuOptionsStatus();
                    if (this.panelPerspective.Visible) {
                        HidePerspectivePictureBox();
                    }
                }
            }
        }

        /// <summary>
        /// Same flow for EastPicture and FObjectE, with only button E checked.
        /// </summary>
        private void eastElevationToolStripMenuItem_Click(object sender, System.EventArgs e) {
            this.CurrentViewType = ViewType.East;
            if (toolStripButtonF.Checked) {
                toolStripButtonF.Checked = false;
            }
            if (toolStripButtonN.Checked) {
                toolStripButtonN.Checked = false;
            }
            if (toolStripButtonS.Checked) {
                toolStripButtonS.Checked = false;
            }
            if (!toolStripButtonE.Checked) {
                toolStripButtonE.Checked = true;
            }
            if (toolStripButtonW.Checked) {
                toolStripButtonW.Checked = false;
            }
            if (toolStripButton4Views.Checked) {
                toolStripButton4Views.Checked = false;
            }
            if (this.EastPicture != null) {
                if (this.ActualPicture != null) {
                    this.ActualPicture.Dispose();
                }
                this.ActualPicture = new System.Drawing.Bitmap(this.EastPicture);
                this.pictureBoxImage.Image = this.ActualPicture;
                this.FunctionInt = FUNCTION_NOTHING;

                setCursor(Cursors.Default);

                OpenZoom();

                if (this.FObjectE != null) {
                    this.textBoxBaseW.Text = this.FObjectE.Width.ToString();
                    this.textBoxBaseH.Text = this.FObjectE.Height.ToString();
                    this.scaleChange.Enabled = true;
                    setCursor(Cursors.Default);
                    ObjectSelection_MenuOptionsStatus();
                    if (CurrentMenuType == MenuType.Photo) {
                        this.CalculatePerspective_Matrix(this.FObjectE);
                        this.CalculatePerspective_Image(this.FObjectE);
                        if (this.panelPerspective.Visible) {
                            ShowPerspectivePictureBox(false);
                        }
                    }
                } else {
                    this.textBoxBaseW.Text = "";
                    this.textBoxBaseH.Text = "";
                    this.scaleChange.Enabled = false;
                    setCursor(Cursors.Default);
                    OpenPicture_MenuOptionsStatus();
                    if (this.panelPerspective.Visible) {
                        HidePerspectivePictureBox();
                    }
                }
            }
        }

        /// <summary>
        /// Same flow for WestPicture and FObjectW, with only button W checked.
        /// </summary>
        private void westElevationToolStripMenuItem_Click(object sender, System.EventArgs e) {
            this.CurrentViewType = ViewType.West;
            if (toolStripButtonF.Checked) {
                toolStripButtonF.Checked = false;
            }
            if (toolStripButtonN.Checked) {
                toolStripButtonN.Checked = false;
            }
            if (toolStripButtonS.Checked) {
                toolStripButtonS.Checked = false;
            }
            if (toolStripButtonE.Checked) {
                toolStripButtonE.Checked = false;
            }
            if (!toolStripButtonW.Checked) {
                toolStripButtonW.Checked = true;
            }
            if (toolStripButton4Views.Checked) {
                toolStripButton4Views.Checked = false;
            }
            if (this.WestPicture != null) {
                if (this.ActualPicture != null) {
                    this.ActualPicture.Dispose();
                }
                this.ActualPicture = new System.Drawing.Bitmap(this.WestPicture);
                this.pictureBoxImage.Image = this.ActualPicture;
                this.FunctionInt = FUNCTION_NOTHING;

                setCursor(Cursors.Default);

                OpenZoom();

                if (this.FObjectW != null) {
                    this.textBoxBaseW.Text = this.FObjectW.Width.ToString();
                    this.textBoxBaseH.Text = this.FObjectW.Height.ToString();
                    this.scaleChange.Enabled = true;
                    setCursor(Cursors.Default);
                    ObjectSelection_MenuOptionsStatus();
                    if (CurrentMenuType == MenuType.Photo) {
                        this.CalculatePerspective_Matrix(this.FObjectW);
                        this.CalculatePerspective_Image(this.FObjectW);
                        if (this.panelPerspective.Visible) {
                            ShowPerspectivePictureBox(false);
                        }
                    }
                } else {
                    this.textBoxBaseW.Text = "";
                    this.textBoxBaseH.Text = "";
                    this.scaleChange.Enabled = false;
                    setCursor(Cursors.Default);
                    OpenPicture_MenuOptionsStatus();
                    if (this.panelPerspective.Visible) {
                        HidePerspectivePictureBox();
                    }
                }
            }

        }

        /// <summary>
        /// The four-view commands are enabled when at least one elevation exists; the single
        /// picture does not count.
        /// </summary>
        void checkEnableShow4Views() {
            if (this.NorthPicture != null || this.SouthPicture != null || this.EastPicture != null || this.WestPicture != null) {
                this.toolStripButton4Views.Enabled = true;
                this.showAllElevationsToolStripMenuItem.Enabled = true;
            } else {
                this.toolStripButton4Views.Enabled = false;
                this.showAllElevationsToolStripMenuItem.Enabled = false;
            }
        }

        /// <summary>
        /// Shows the four elevations tiled into one composite bitmap, which is rebuilt only when it
        /// is missing or flagged as stale.
        /// </summary>
        void showAllElevationsToolStripMenuItem_Click(object sender, System.EventArgs e) {
            this.CurrentViewType = ViewType.All;
            // A cached composite is reused when it exists and AllPictureNeedsUpdate is false;
            // otherwise the old one is disposed and a new one is drawn.
            if (this.AllPicture == null || this.AllPictureNeedsUpdate) {
                if (this.AllPicture != null) this.AllPicture.Dispose();

                // A missing elevation counts as 0 × 0, so it takes no space in the layout.
                int northWidth = (this.NorthPicture != null) ? this.NorthPicture.Width : 0;
                int northHeight = (this.NorthPicture != null) ? this.NorthPicture.Height : 0;
                int southWidth = (this.SouthPicture != null) ? this.SouthPicture.Width : 0;
                int southHeight = (this.SouthPicture != null) ? this.SouthPicture.Height : 0;
                int eastWidth = (this.EastPicture != null) ? this.EastPicture.Width : 0;
                int eastHeight = (this.EastPicture != null) ? this.EastPicture.Height : 0;
                int westWidth = (this.WestPicture != null) ? this.WestPicture.Width : 0;
                int westHeight = (this.WestPicture != null) ? this.WestPicture.Height : 0;

                // Layout is east top-left, west top-right, south bottom-left and north
                // bottom-right. Example: east 800×600, west 1000×500, south 700×650, north 900×700
                // gives width max(800,700) + max(1000,900) = 1800 and height max(600,500) +
                // max(650,700) = 1300. With no elevation at all both sizes are 0, which the Bitmap
                // constructor rejects.
                this.AllPicture = new Bitmap(Math.Max(eastWidth, southWidth) + Math.Max(westWidth, northWidth), Math.Max(eastHeight, westHeight) + Math.Max(southHeight, northHeight));
                using (Graphics g = Graphics.FromImage(this.AllPicture)) {
                    // A white background fills the gaps left when the tiles differ in size.
                    g.Clear(Color.White);
                    if (this.EastPicture != null) {
                        g.DrawImage(this.EastPicture, 0, 0);
                    }
                    if (this.WestPicture != null) {
                        // West starts at the right edge of the wider of east and south, so it
                        // never overlaps either.
                        g.DrawImage(this.WestPicture, Math.Max(eastWidth, southWidth), 0);
                    }
                    if (this.SouthPicture != null) {
                        g.DrawImage(this.SouthPicture, 0, Math.Max(eastHeight, westHeight));
                    }
                    if (this.NorthPicture != null) {
                        // North shares west's x offset and south's y offset, completing the grid.
                        g.DrawImage(this.NorthPicture, Math.Max(eastWidth, southWidth), Math.Max(eastHeight, westHeight));
                    }
                }
                this.AllPictureNeedsUpdate = false;
            }
            // The shown picture is a copy, so the cached composite survives when ActualPicture is
            // disposed.
            if (this.ActualPicture != null) this.ActualPicture.Dispose();
            this.ActualPicture = new System.Drawing.Bitmap(this.AllPicture);
            this.pictureBoxImage.Image = this.ActualPicture;

            if (toolStripButtonF.Checked) {
                toolStripButtonF.Checked = false;
            }
            if (toolStripButtonN.Checked) {
                toolStripButtonN.Checked = false;
            }
            if (toolStripButtonS.Checked) {
                toolStripButtonS.Checked = false;
            }
            if (toolStripButtonE.Checked) {
                toolStripButtonE.Checked = false;
            }
            if (toolStripButtonW.Checked) {
                toolStripButtonW.Checked = false;
            }
            if (!toolStripButton4Views.Checked) {
                toolStripButton4Views.Checked = true;
            }

            OpenZoom();

            // The composite has no reference object of its own, so scale fields are cleared, scale
            // editing is disabled and the perspective panel is closed.
            this.textBoxBaseW.Text = "";
            this.textBoxBaseH.Text = "";
            this.scaleChange.Enabled = false;
            setCursor(Cursors.Default);
            OpenPicture_MenuOptionsStatus();
            if (this.panelPerspective.Visible) {
                HidePerspectivePictureBox();
            }
        }

        /// <summary>
        /// Starts a fresh rectangular reference for one view. Through ref it replaces the caller's
        /// object, then empties that view's area, region, removed-area and line data. It also drops
        /// the perspective image, since all of these depend on the old reference.
        /// </summary>
        void initializeObjectWithRectangle(ref MeasureObject fo, ref MeasureArea fa, ref MeasureRemArea aR, ref MeasureLineList fll, ref PictureRegions r, ViewType v) {
            if (fo != null) {
                fo.DeletteAll();
                // The old object is emptied and the caller's field set to null before the new one
                // is assigned below.
                fo = null;
            }
            if (this.panelPerspective.Visible) {
                HidePerspectivePictureBox();
            }
            if (this.PerspPicture != null) {
                this.PerspPicture.Dispose();
                this.PerspPicture = null;
            }
            if (fa != null) {
                fa.DeletteAll();
            }
            if (r != null) {
                r.DeleteAll();
            }
            if (aR != null) {
                aR.DeletteAll();
            }
            if (fll != null) {
                fll.DeletteAll();
            }
            // The new object uses the form's current ObjectColor and is stamped with the view it
            // belongs to.
            fo = new MeasureObjectRectangle(this.ObjectColor);
            fo.View = v;
        }

        /// <summary>
        /// Same reset as initializeObjectWithRectangle, but the fresh reference is a four-point
        /// polygon.
        /// </summary>
        void initializeObjectWithPolygon4(ref MeasureObject fo, ref MeasureArea fa, ref MeasureRemArea aR, ref MeasureLineList fll, ref PictureRegions r, ViewType v) {
            if (fo != null) {
                fo.DeletteAll();
            }
            if (this.panelPerspective.Visible) {
                HidePerspectivePictureBox();
            }
            if (this.PerspPicture != null) {
                this.PerspPicture.Dispose();
                this.PerspPicture = null;
            }
            if (fa != null) {
                fa.DeletteAll();
            }
            if (r != null) {
                r.DeleteAll();
            }
            if (aR != null) {
                aR.DeletteAll();
            }
            if (fll != null) {
                fll.DeletteAll();
            }
            // The caller's field now points to an empty polygon tagged with the given view.
            fo = new MeasureObjectPolygon4(this.ObjectColor);
            fo.View = v;
        }

        /// <summary>
        /// Starts selecting a new four-point reference on the current view. When that view already
        /// has a dimensioned reference, the user is asked first.
        /// </summary>
        private void selectScaleWithPolygon4ToolStripMenuItem_Click(object sender, EventArgs e) {
            bool execute = true;
            // Only the reference object of the view currently shown is checked; dimensions on
            // other views do not trigger the question.
            if ((this.FObject != null && this.FObject.HasDimentions && (this.CurrentViewType == ViewType.None)) ||
                (this.FObjectN != null && this.FObjectN.HasDimentions && (this.CurrentViewType == ViewType.North)) ||
                (this.FObjectS != null && this.FObjectS.HasDimentions && (this.CurrentViewType == ViewType.South)) ||
                (this.FObjectE != null && this.FObjectE.HasDimentions && (this.CurrentViewType == ViewType.East)) ||
                (this.FObjectW != null && this.FObjectW.HasDimentions && (this.CurrentViewType == ViewType.West))) {
                // A Yes/No warning box; answering No leaves every setting and object unchanged.
                if (MessageBox.Show("基準値を変更しますか？", selectScaleToolStripButton.Text,
                            MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes) {
                    execute = true;
                } else {
                    execute = false;
                }
            }
            if (execute) {
                writeLog("-- selectScaleWithPolygon4ToolStripMenuItem_Click ");
                // Line-based rotation is switched off so only the selection mode set next is
                // active.
                this.rotateByLineToolStripButton.Checked = false;
                // Mouse handling reads FunctionInt, so from here clicks on the picture collect the
                // reference points.
                this.FunctionInt = FUNCTION_RECTANGLE_SELECTION;
                // The resource name must match the embedded file exactly, or the stream is null
                // and FromStream throws. The stream stays open for the new button image, and the
                // previous button image is disposed.
                System.IO.Stream cur = Assem.GetManifestResourceStream("TORDAFEN.Resources.kijyuntaakakukei_icon.png");
                if (this.selectScaleToolStripButton.Image != null) {
                    this.selectScaleToolStripButton.Image.Dispose();
                }
                this.selectScaleToolStripButton.Image = (System.Drawing.Image)(System.Drawing.Image.FromStream(cur) as System.Drawing.Bitmap);
                // The hand tool is turned off and a cross cursor shows that points are being
                // picked.
                DeActivateHand();
                setCursor(this.CrossCursor);
                // Only the data of the view on screen is reset; each elevation keeps its own
                // object and lists, while PRegions is shared by every view.
                switch (this.CurrentViewType) {
                    case ViewType.None:
                        if (this.SinglePicture != null) {
                            initializeObjectWithPolygon4(ref this.FObject, ref this.FArea, ref this.FAreaRem, ref this.FLineList, ref this.PRegions, this.CurrentViewType);
                        }
                        break;
                    case ViewType.North:
                        if (this.NorthPicture != null) {
                            initializeObjectWithPolygon4(ref this.FObjectN, ref this.FAreaN, ref this.FAreaRemN, ref this.FLineListN, ref this.PRegions, this.CurrentViewType);
                        }
                        break;
                    case ViewType.South:
                        if (this.SouthPicture != null) {
                            initializeObjectWithPolygon4(ref this.FObjectS, ref this.FAreaS, ref this.FAreaRemS, ref this.FLineListS, ref this.PRegions, this.CurrentViewType);
                        }
                        break;
                    case ViewType.East:
                        if (this.EastPicture != null) {
                            initializeObjectWithPolygon4(ref this.FObjectE, ref this.FAreaE, ref this.FAreaRemE, ref this.FLineListE, ref this.PRegions, this.CurrentViewType);
                        }
                        break;
                    case ViewType.West:
                        if (this.WestPicture != null) {
                            initializeObjectWithPolygon4(ref this.FObjectW, ref this.FAreaW, ref this.FAreaRemW, ref this.FLineListW, ref this.PRegions, this.CurrentViewType);
                        }
                        break;
                    // The tiled four-view composite never gets a reference object.
                    case ViewType.All:
                        /* Only apply to the diferent pictures, not the 4 Views */
                        break;
                }
                // Repaints whichever picture box is in use, so the cleared reference disappears at
                // once.
                if (this.pictureBoxZoom.Visible) {
                    pictureBoxZoom.Invalidate();
                } else {
                    pictureBoxImage.Invalidate();
                }
                // Menu states go back to the "picture open, no reference" set, since the new
                // reference is not finished yet.
                OpenPicture_MenuOptionsStatus();
                writeLog("-- selectScaleWithPolygon4ToolStripMenuItem_Click  end ");
            }
        }

    }
}
