/*
 * Handles the main form's cut, result-grid, recent-file and batch measurement commands. Each cut
 * command copies the pixels inside ViewFrame out of SinglePicture into one direction's elevation
 * image, switches the display to that direction and clears that direction's figures and the
 * perspective image. The result grid's right-click records a row index, which the rename and
 * modify handlers then read. The batch commands load .bmp pictures from a folder and take the
 * object and area outlines from pure green and pure red marker pixels. They compute each area,
 * with or without perspective correction, save an annotated JPEG beside each picture and write the
 * collected results. They share FObject, FArea, PictureFileNameList, ObjectWidth, ObjectHeight,
 * IsPerspCorrection and the perspective matrices, so a picture must be loaded and its points
 * detected before its area is calculated.
 */
using System;
using System.IO;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using Microsoft.VisualBasic;

using Microsoft.Win32;

namespace TORDAFEN
{
    public partial class StandardForm : System.Windows.Forms.Form
    {
        #region Tools Strip Options

        /// <summary>
        /// Makes the region marked by ViewFrame the east elevation. Nothing happens when no frame
        /// has been drawn. After the cut, the east menu item and toolbar button are enabled and the
        /// display switches to the east view.
        /// </summary>
        private void cutEToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ViewFrame != null)
            {
                if (EastPicture != null)
                {
                    // The previous east bitmap is disposed before the reference is overwritten, so
                    // its GDI resources are released rather than left to the finalizer.
                    EastPicture.Dispose();
                    EastPicture = null;
                }

                // The new east image is taken from SinglePicture at the rectangle held by
                // ViewFrame, so the frame must still hold its points at this step; it is cleared
                // only on the next line.
                EastPicture = Utils.GetImageFromRectangle(ViewFrame, SinglePicture);

                // Clearing the frame removes the cut rectangle, and only the picture box currently
                // shown is repainted so the rectangle disappears from view.
                ViewFrame.DeletteAll();
                if(pictureBoxZoom.Visible)
                {
                    pictureBoxZoom.Invalidate();
                }
                else
                    pictureBoxImage.Invalidate();

                //Habilitar objetos disponibles para vista Este
                eastElevationToolStripMenuItem.Enabled = true;
                toolStripButtonE.Enabled = true;

                // The button handler is called directly so the switch to the east view runs
                // exactly as if the user had pressed that button.
                toolStripButtonE_Click(sender, e);
                // Unchecking the cut tool ends cut-selection mode once the cut has been taken.
                selectCutToolStripButton.Checked = false;

                //For four views
                if (AllPicture != null)
                    AllPictureNeedsUpdate = true;

                // Everything measured on the previous east image is cleared, because those figures
                // belong to the image that was just replaced.
                if (FObjectProyE != null)
                    FObjectProyE.DeletteAll();
                if (FObjectE != null)
                    FObjectE.DeletteAll();
                // The perspective view and its bitmap are dropped whichever direction is cut, so a
                // later perspective correction rebuilds the bitmap from the current pictures.
                if (panelPerspective.Visible)
                    HidePerspectivePictureBox();
                if (PerspPicture != null)
                    PerspPicture.Dispose();
                PerspPicture = null;

                if (FAreaE != null)
                    FAreaE.DeletteAll();
                if (FAreaRemE != null)
                    FAreaRemE.DeletteAll();
                if (FLineListE != null)
                    FLineListE.DeletteAll();

                // Runs last, after the new east image is stored, so the check sees the current set
                // of elevation images.
                checkEnableShow4Views();
            }
        }

        /// <summary>
        /// Same sequence as the east cut, applied to WestPicture, the west menu item and button,
        /// and the west figure sets.
        /// </summary>
        private void cutWToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ViewFrame != null)
            {
                if (WestPicture != null)
                {
                    WestPicture.Dispose();
                    WestPicture = null;
                }

                // The west image is cut from SinglePicture before ViewFrame is cleared on the next
                // line, because the cut needs the frame's rectangle.
                WestPicture = Utils.GetImageFromRectangle(ViewFrame, SinglePicture);

                ViewFrame.DeletteAll();
                if (pictureBoxZoom.Visible)
                {
                    pictureBoxZoom.Invalidate();
                }
                else
                    pictureBoxImage.Invalidate();

                //Habilitar objetos disponibles para vista Oeste
                westElevationToolStripMenuItem.Enabled = true;
                toolStripButtonW.Enabled = true;

                toolStripButtonW_Click(sender, e);
                selectCutToolStripButton.Checked = false;

                //For four views
                if (AllPicture != null)
                    AllPictureNeedsUpdate = true;

                // Projection, object, area, removed-area and line figures for the west view are
                // cleared so none from the old image remain.
                if (FObjectProyW != null)
                    FObjectProyW.DeletteAll();
                if (FObjectW != null)
                    FObjectW.DeletteAll();
                if (panelPerspective.Visible)
                    HidePerspectivePictureBox();
                if (PerspPicture != null)
                    PerspPicture.Dispose();
                PerspPicture = null;

                if (FAreaW != null)
                    FAreaW.DeletteAll();
                if (FAreaRemW != null)
                    FAreaRemW.DeletteAll();
                if (FLineListW != null)
                    FLineListW.DeletteAll();

                checkEnableShow4Views();
            }
        }

        /// <summary>
        /// Same sequence as the east cut, applied to SouthPicture, the south menu item and button,
        /// and the south figure sets.
        /// </summary>
        private void cutSToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ViewFrame != null)
            {
                if (SouthPicture != null)
                {
                    SouthPicture.Dispose();
                    SouthPicture = null;
                }

                // The south image is cut from SinglePicture before ViewFrame is cleared on the
                // next line, because the cut needs the frame's rectangle.
                SouthPicture = Utils.GetImageFromRectangle(ViewFrame, SinglePicture);

                ViewFrame.DeletteAll();
                if (pictureBoxZoom.Visible)
                {
                    pictureBoxZoom.Invalidate();
                }
                else
                    pictureBoxImage.Invalidate();

                //Habilitar objetos disponibles para vista Sur
                southElevationToolStripMenuItem.Enabled = true;
                toolStripButtonS.Enabled = true;

                toolStripButtonS_Click(sender, e);
                selectCutToolStripButton.Checked = false;

                //For four views
                if (AllPicture != null)
                    AllPictureNeedsUpdate = true;

                // Projection, object, area, removed-area and line figures for the south view are
                // cleared so none from the old image remain.
                if (FObjectProyS != null)
                    FObjectProyS.DeletteAll();
                if (FObjectS != null)
                    FObjectS.DeletteAll();
                if (panelPerspective.Visible)
                    HidePerspectivePictureBox();
                if (PerspPicture != null)
                    PerspPicture.Dispose();
                PerspPicture = null;

                if (FAreaS != null)
                    FAreaS.DeletteAll();
                if (FAreaRemS != null)
                    FAreaRemS.DeletteAll();
                if (FLineListS != null)
                    FLineListS.DeletteAll();

                checkEnableShow4Views();
            }
        }

        /// <summary>
        /// Same sequence as the east cut, applied to NorthPicture, the north menu item and button,
        /// and the north figure sets.
        /// </summary>
        private void cutNToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ViewFrame != null)
            {
                if (NorthPicture != null)
                {
                    NorthPicture.Dispose();
                    NorthPicture = null;
                }

                // The north image is cut from SinglePicture before ViewFrame is cleared on the
                // next line, because the cut needs the frame's rectangle.
                NorthPicture = Utils.GetImageFromRectangle(ViewFrame, SinglePicture);

                ViewFrame.DeletteAll();
                if (pictureBoxZoom.Visible)
                {
                    pictureBoxZoom.Invalidate();
                }
                else
                    pictureBoxImage.Invalidate();

                //Habilitar objetos disponibles para vista Norte
                northElevationToolStripMenuItem.Enabled = true;
                toolStripButtonN.Enabled = true;

                toolStripButtonN_Click(sender, e);
                selectCutToolStripButton.Checked = false;

                //For four views
                if (AllPicture != null)
                    AllPictureNeedsUpdate = true;

                // Projection, object, area, removed-area and line figures for the north view are
                // cleared so none from the old image remain.
                if (FObjectProyN != null)
                    FObjectProyN.DeletteAll();
                if (FObjectN != null)
                    FObjectN.DeletteAll();
                if (panelPerspective.Visible)
                    HidePerspectivePictureBox();
                if (PerspPicture != null)
                    PerspPicture.Dispose();
                PerspPicture = null;

                if (FAreaN != null)
                    FAreaN.DeletteAll();
                if (FAreaRemN != null)
                    FAreaRemN.DeletteAll();
                if (FLineListN != null)
                    FLineListN.DeletteAll();

                checkEnableShow4Views();
            }
        }

        #endregion

        /// <summary>
        /// When the cut context menu closes for any reason other than a click on one of its items,
        /// such as a click outside it or a focus change, an Escape keystroke is sent to the active
        /// window. When an item is clicked, no keystroke is sent.
        /// </summary>
        private void cutContextMenuStrip_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            if (e.CloseReason != ToolStripDropDownCloseReason.ItemClicked)
            {
                System.Windows.Forms.SendKeys.Send("{ESC}");
            }
        }

        private void openPictureFToolStripButton_Click(object sender, EventArgs e)
        {
            openPictureFToolStripMenuItem_Click(sender, e);
        }

        /// <summary>
        /// Only a right click is handled. The context menu appears only when the pointer is over a
        /// cell, but the grid selection is cleared and the row index is recorded on every right
        /// click.
        /// </summary>
        private void resultDataGridView_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                DataGridView.HitTestInfo hti = resultDataGridView.HitTest(e.X, e.Y);

               if (hti.Type == DataGridViewHitTestType.Cell)
               {
                   modifyContextMenuStrip.Show(resultDataGridView, new Point(e.X, e.Y));
               }

               this.resultDataGridView.ClearSelection();

                // The rename and modify handlers below index Rows with this value. WinForms hit
                // testing gives -1 when the point lies outside every row, for example on a column
                // header.
                selectedMeasureIndex = hti.RowIndex;
            }
        }

        private void modifyBuildingParts_Click(object sender, EventArgs e)
        {
            buttonUsed_Click(sender, e);
        }

        /// <summary>
        /// Renames the measurement in the recorded row and carries the new name into the matching
        /// area or line of PartList.
        /// </summary>
        private void modifyResultName_Click(object sender, EventArgs e)
        {
            string Name = (string)resultDataGridView.Rows[selectedMeasureIndex].Cells[0].Value;
            // The dialog starts with the current name. InputBox returns an empty string when the
            // user cancels, so the condition below treats cancelling, an empty entry and an
            // unchanged name alike and makes no change.
            string s = Microsoft.VisualBasic.Interaction.InputBox(rm.GetString("String247", CultureClass.culture) + "しますか？", rm.GetString("String014", CultureClass.culture), Name);

            if (!string.IsNullOrEmpty(s) && !s.Equals(Name))
            {

                //Need to Search that dont exist s object.
                bool Exist = false;

                // Names must stay unique in column 0, and the row being renamed is skipped so it
                // does not count against itself. For example, with rows "A" and "B", renaming row
                // 0 to "B" stops at row 1 and shows the error.
                for (int i = 0; i < resultDataGridView.RowCount; i++)
                {
                    if (i != selectedMeasureIndex)
                    {
                        string a = (string)resultDataGridView.Rows[i].Cells[0].Value;
                        if (s.Equals(a))
                        {
                            Exist = true;
                            break;
                        }
                    }
                }

                if (!Exist)
                {
                    resultDataGridView.Rows[selectedMeasureIndex].Cells[0].Value = s;
                    bool FindIt = false;
                    // Only the first match is renamed. Within each part, target areas are searched
                    // before distance lines, and the outer loop stops at the first part that holds
                    // the old name.
                    foreach (BuildingPartObject part in PartList)
                    {
                        foreach (MeasureArea area in part.targetAreaList)
                        {
                            if (area.AreaName.Equals(Name))
                            {
                                area.AreaName = s;
                                FindIt = true;
                                break;
                            }
                        }

                        if (!FindIt)
                        {
                            foreach (MeasureLine line in part.distanceList)
                            {
                                if (line.LineName.Equals(Name))
                                {
                                    line.LineName = s;
                                    FindIt = true;
                                    break;
                                }
                            }
                        }

                        if (FindIt)
                        {
                            break;
                        }
                    }

                    // The part list is refreshed after the model changes so every view of the
                    // parts shows the new name.
                    UpdatePartList();
                    Invalidate();
                }
                else
                {
                    MessageBox.Show("Already exist!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Makes the result in the recorded row visible again and puts the form back into
        /// area-selection mode for the current view. Columns 3 to 6 of the row must hold the part
        /// index, the measure type, the result index and a view-type name.
        /// </summary>
        private void modifyMeasuredArea_Click(object sender, EventArgs e)
        {
            int PartIndex = Int32.Parse((string)resultDataGridView.Rows[selectedMeasureIndex].Cells[3].Value);
            int TypeOfMeasure = Int32.Parse((string)resultDataGridView.Rows[selectedMeasureIndex].Cells[4].Value);
            int ResIndex = Int32.Parse((string)resultDataGridView.Rows[selectedMeasureIndex].Cells[5].Value);
            // The view name is matched to ViewType without regard to case. Int32.Parse and
            // Enum.Parse throw if these cells hold anything else.
            ViewType VType = (ViewType) Enum.Parse(typeof(ViewType), (string)resultDataGridView.Rows[selectedMeasureIndex].Cells[6].Value, true);

            int IndexFound =-1;

            // The owning part is switched on, because showing its result would have no effect
            // while the part itself is hidden.
            if (!PartList[PartIndex].isDisplay)
            {
                PartList[PartIndex].isDisplay = true;
            }

            // A type of 6 is looked up as an area result. The same found index is used in both
            // targetAreaList and removeAreaList, so the two lists must line up entry by entry. The
            // target area is shown and the removed area at that index is hidden.
            if (TypeOfMeasure == 6)
            {
                IndexFound = PartList[PartIndex].findResultIndex(ResIndex, (int)MeasureType.Area);
                PartList[PartIndex].targetAreaList[IndexFound].isDisplay = true;
                PartList[PartIndex].removeAreaList[IndexFound].isDisplay = false;
            }
            else
            {
                IndexFound = PartList[PartIndex].findResultIndex(ResIndex, (int)MeasureType.Distance);
                PartList[PartIndex].distanceList[IndexFound].isDisplay = true;
            }

            FunctionInt = FUNCTION_AREA_SELECTION;

            // The current view's area, removed-area and line figures are passed by reference, so
            // clearCalculateFromSelection can reset or replace the form's fields themselves. The
            // All view, and any other value, clears nothing.
            switch (CurrentViewType)
            {
                case ViewType.None:
                    clearCalculateFromSelection(ref FArea, ref FAreaRem, ref FLineList, ref PRegions, ViewType.None);
                    break;
                case ViewType.North:
                    clearCalculateFromSelection(ref FAreaN, ref FAreaRemN, ref FLineListN, ref PRegions, ViewType.North);
                    break;
                case ViewType.South:
                    clearCalculateFromSelection(ref FAreaS, ref FAreaRemS, ref FLineListS, ref PRegions, ViewType.South);
                    break;
                case ViewType.East:
                    clearCalculateFromSelection(ref FAreaE, ref FAreaRemE, ref FLineListE, ref PRegions, ViewType.East);
                    break;
                case ViewType.West:
                    clearCalculateFromSelection(ref FAreaW, ref FAreaRemW, ref FLineListW, ref PRegions, ViewType.West);
                    break;
                case ViewType.All:
                    break;
                default:
                    break;
            }

            AreaSelection_MenuOptionsStatus();
        }

        private void modifyRemovedArea_Click(object sender, EventArgs e)
        {
        }

        private void calculateRoofDistanceToolStripButton_Click(object sender, EventArgs e)
        {
            calculateRoofDistanceToolStripMenuItem_Click(sender, e);
        }

        //Most recently used menu
		private void OnMruFile(int number, String filename)
		{
			// A recent-list entry whose file no longer exists is reported and removed, and nothing
			// is opened.
			if (!File.Exists(filename))
			{
				MessageBox.Show("The file '" + filename + "'cannot be opened and will be removed from the Recent list(s)", rm.GetString("String014", CultureClass.culture), MessageBoxButtons.OK, MessageBoxIcon.Error);

                mruMenu.RemoveFile(number);

				return;
			}

            OpenKSX(filename);

            // After a successful open, the entry moves to the top of the recent list, and
            // UpdateView is then called with null arguments to refresh the form.
            mruMenu.SetFirstFile(number);
            UpdateView(null, null);
		}

        #region Only test functions

        /// <summary>
        /// Asks for a folder and lists its .bmp files. Dimensions and the perspective choice are
        /// asked once, for the first picture, and then reused for every other picture.
        /// </summary>
        private void testPicturesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // If the dialog is cancelled, PictureFileNameList keeps its earlier entries and the
            // block below still runs on them.
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK && folderBrowserDialog1.SelectedPath != "")
            {
                PictureFileNameList.Clear();
                FolderFileName = folderBrowserDialog1.SelectedPath;

                foreach (string file in Directory.GetFiles(FolderFileName))
                {
                    // The extension is the text after the last dot, compared case-sensitively.
                    // "C:\pics\a.1.bmp" gives "bmp" and is kept, while "a.BMP" is skipped.
                    string[] words = file.Split('.');
                    if (words[words.Length - 1] == "bmp")
                    {
                        PictureFileNameList.Add(file);
                    }
                }
            }

            if (PictureFileNameList.Count > 0)
            {
                OpenPicture_MenuOptionsStatus();

                setCursor(Cursors.Default);
                FunctionInt = FUNCTION_NOTHING;

                // Only the first picture is loaded here. The remaining pictures are handled by
                // testCalculateAreaFromPicturesToolStripMenuItem_Click once the dimensions are
                // known.
                bool Completed = testOpenPictureAndLoadPoints(PictureFileNameList[0]);

                sw.WriteLine("-- Ending Open File Function");
                sw.Flush();

                // The dialog is shown only when marker detection succeeded and the object has a
                // complete outline that still has no dimensions.
                if (Completed && FObject.Completed && !FObject.HasDimentions)
                {
                    DimensionForm mDimentions = new DimensionForm();

                    mDimentions.Fig = FObject;

                    // The dimension dialog is placed relative to the object as drawn in the zoom
                    // view, using the original-to-zoom matrix.
                    mDimentions.DesktopLocation = Utils.DimentionFormLocation_Zoom(panelZoom, pictureBoxZoom, FObject, mDimentions.Width, mDimentions.Height, TMatrix_OrigToZoomPoints);

                    DialogResult Result = mDimentions.ShowDialog(this);

                    switch (Result)
                    {
                        case System.Windows.Forms.DialogResult.OK:
                            // These values are kept so the following pictures can get the same
                            // dimensions without asking again.
                            ObjectWidth = FObject.Width;
                            ObjectHeight = FObject.Height;


                            sw.WriteLine("-- Width = " + FObject.Width.ToString() + " , Height = " + FObject.Height.ToString());
                            sw.Flush();

                            ObjectSelection_MenuOptionsStatus();

                            setCursor(Cursors.Default);

                            DialogResult result = MessageBox.Show("Do you want to correct the perspective?", rm.GetString("String014", CultureClass.culture), MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                            switch (result)
                            {
                                case DialogResult.Yes:
                                    IsPerspCorrection = true;
                                    break;

                                case DialogResult.No:
                                    IsPerspCorrection = false;
                                    break;

                                default:
                                    break;
                            }

                            // The perspective matrix has to be computed before the perspective
                            // image, because the image is built from that matrix.
                            if (IsPerspCorrection)
                            {
                                CalculatePerspective_Matrix(FObject);
                                CalculatePerspective_Image(FObject);
                                ShowPerspectivePictureBox(true);
                            }

                            ObjectSelection_MenuOptionsStatus();
                            AreaSelection_MenuOptionsStatus();

                            // Goes on to measure the first picture and then every other picture in
                            // the list, all with the answers given here.
                            testCalculateAreaFromPicturesToolStripMenuItem_Click(sender, e);

                            break;

                        case System.Windows.Forms.DialogResult.Cancel:
                            sw.WriteLine("-- Width and Height dimentions cancelled");
                            sw.Flush();

                            // When the dialog is cancelled, the object is discarded and no area is
                            // calculated for any picture in the folder.
                            FObject.DeletteAll();
                            FObject = null;
                            FunctionInt = FUNCTION_NOTHING;
                            pictureBoxZoom.Invalidate();
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Like the picture batch, except that every picture is loaded in turn and the dimension
        /// dialog and the perspective question are shown for each one.
        /// </summary>
        private void testObjectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK && folderBrowserDialog1.SelectedPath != "")
            {
                PictureFileNameList.Clear();
                FolderFileName = folderBrowserDialog1.SelectedPath;

                foreach (string file in Directory.GetFiles(FolderFileName))
                {
                    string[] words = file.Split('.');
                    if (words[words.Length-1] == "bmp")
                    {
                        PictureFileNameList.Add(file);
                    }
                }
            }

            if (PictureFileNameList.Count > 0)
            {
                OpenPicture_MenuOptionsStatus();

                Cursor = Cursors.WaitCursor;

                FunctionInt = FUNCTION_NOTHING;

                int i;
                // The loop counter sets each result name. "Area" plus (i + 1) follows the file's
                // position in the list, so a skipped picture leaves a gap in the numbering.
                for (i = 0; i < PictureFileNameList.Count; i++)
                {
                    bool Completed = testOpenPictureAndLoadPoints(PictureFileNameList[i]);

                    writeLog("-- test Open File Function. File name : " + PictureFileNameList[i]);
                    // Pictures whose markers do not give a complete outline are logged and then
                    // skipped without a message.
                    if (Completed && FObject.Completed && !FObject.HasDimentions)
                    {
                        DimensionForm mDimentions = new DimensionForm();

                        mDimentions.Fig = FObject;

                        mDimentions.DesktopLocation = Utils.DimentionFormLocation_Zoom(panelZoom, pictureBoxZoom, FObject, mDimentions.Width, mDimentions.Height, TMatrix_OrigToZoomPoints);

                        DialogResult Result = mDimentions.ShowDialog(this);

                        switch (Result)
                        {
                            case System.Windows.Forms.DialogResult.OK:

                                ObjectWidth = FObject.Width;
                                ObjectHeight = FObject.Height;

                                sw.WriteLine("-- Width = " + FObject.Width.ToString() + " , Height = " + FObject.Height.ToString());
                                sw.Flush();

                                ObjectSelection_MenuOptionsStatus();

                                setCursor(Cursors.Default);

                                DialogResult result = MessageBox.Show("Do you want to correct the perspective?", rm.GetString("String014", CultureClass.culture), MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                                switch (result)
                                {
                                    case DialogResult.Yes:
                                        IsPerspCorrection = true;
                                        break;

                                    case DialogResult.No:
                                        IsPerspCorrection = false;
                                        break;

                                    default:
                                        break;
                                }

                                if (IsPerspCorrection)
                                {
                                    CalculatePerspective_Matrix(FObject);
                                    CalculatePerspective_Image(FObject);
                                    ShowPerspectivePictureBox(true);
                                }

                                ObjectSelection_MenuOptionsStatus();

                                // The perspective matrix and image are rebuilt here and the
                                // perspective box is refreshed so it is current before the area is
                                // calculated.
                                if (IsPerspCorrection)
                                {
                                    CalculatePerspective_Matrix(FObject);
                                    CalculatePerspective_Image(FObject);
                                    ShowPerspectivePictureBox(true);
                                    pictureBoxPerspective.Refresh();
                                }

                                testCalculateAreaForActualPicture(ActualPictureFileName, "Area" + (i + 1).ToString());
                                FillTextBoxWithResults(textBoxResults, rm.GetString("String060", CultureClass.culture), rm.GetString("String067", CultureClass.culture));
                                break;

                            case System.Windows.Forms.DialogResult.Cancel:
                                writeLog("-- test Width and Height dimentions cancelled");

                                FObject.DeletteAll();
                                FObject = null;
                                FunctionInt = FUNCTION_NOTHING;
                                pictureBoxZoom.Invalidate();
                                break;
                        }
                    }
                }

                // Results are saved after the loop in every case, even when every picture was
                // skipped or cancelled.
                saveTestResultsToolStripMenuItem_Click(sender, e);

                setCursor(Cursors.Default);
                AreaCalculation_MenuOptionsStatus();
            }
        }

        /// <summary>
        /// Loads one picture into the form and finds its object and area points. It returns whether
        /// enough points were found. Every earlier figure is cleared first, so nothing from the
        /// previous picture is left behind.
        /// </summary>
        private bool testOpenPictureAndLoadPoints(string FileName)
        {
            writeLog("-- testOpenPictureAndLoadPoints");
            //Limpiar / Reset

            if (FObjectProy != null)
                FObjectProy.DeletteAll();

            if (FObject != null) { FObject.DeletteAll(); }
            if (FArea != null) { FArea.DeletteAll(); }
            if (PRegions != null) { PRegions.DeleteAll(); }
            if (FAreaRem != null) { FAreaRem.DeletteAll(); }
            if (FLineList != null) { FLineList.DeletteAll(); }

            //Cargar imagen
            ActualPictureFileName = FileName;
            if(OriginalPicture!=null)
                OriginalPicture.Dispose();

            // OriginalPicture holds the file as loaded, and ActualPicture is a separate copy that
            // is shown in the picture box.
            OriginalPicture =  new Bitmap(ActualPictureFileName);
            if (ActualPicture != null)
                ActualPicture.Dispose();

            ActualPicture = new Bitmap(OriginalPicture);
            //Show Picture

            pictureBoxImage.Image = ActualPicture;
            writeLog("-- File Name : " + ActualPictureFileName);

            // The zoom view is opened before detection, and detection refreshes pictureBoxZoom
            // once it has points.
            OpenZoom();

            return testLoadPointsFromPicture(ActualPicture);
        }

        /// <summary>
        /// Gives the object the stored width and height and marks it as dimensioned, so the
        /// dimension dialog is not needed for it.
        /// </summary>
        private void testEnterDimentionToObject(float w, float h)
        {
            FObject.SetDimensions(w,h);
            FObject.HasDimentions = true;
        }

        /// <summary>
        /// Builds a new object and a new area figure from marker pixels. A pixel with zero red and
        /// blue and any green, such as (0,255,0) or (0,128,0), becomes an object point. A pixel
        /// with zero green and blue and any red becomes an area point. Black (0,0,0) is neither.
        /// </summary>
        public bool testLoadPointsFromPicture(Bitmap Picture)
        {
            bool Completed = false;

            FObject = new MeasureObjectPolygon4(ObjectColor);
            FArea = new MeasureAreaPolygon(AreaColor);

            int x, y;

            Color p;

            // The scan goes column by column with GetPixel, so a marker several pixels wide first
            // adds one point per pixel.
            for (x = 0; x < Picture.Width; x++)
            {
                for (y = 0; y < Picture.Height; y++)
                {
                    p = Picture.GetPixel(x, y);
                    if (p.R == 0 && p.G != 0 && p.B == 0)
                    {
                        FObject.AddPoint(x, y);
                    }
                    if (p.R != 0 && p.G == 0 && p.B == 0)
                    {
                        FArea.AddPoint(x, y);
                    }
                }
            }

            // Clusters of nearby marker pixels are reduced by DeleteClosePoints. The picture is
            // accepted only when exactly 4 object corners and at least 3 area vertices remain.
            List<Point> ListP = Utils.DeleteClosePoints(FObject.Points);
            List<Point> ListA = Utils.DeleteClosePoints(FArea.Points);

            if (ListP.Count == 4 && ListA.Count > 2)
            {
                Completed = true;
                // Both lists are put in clockwise order so the polygons are drawn and measured in
                // a consistent winding.
                Utils.SortPointsClockwise(ref ListP);
                Utils.SortPointsClockwise(ref ListA);

                // The raw pixel points are removed and replaced by the reduced, sorted points.
                FObject.DeletteRangeOfPoints(0, FObject.Points.Count);
                FArea.DeletteRangeOfPoints(0, FArea.Points.Count);

                for (int i = 0; i < ListP.Count; i++)
                {
                    FObject.AddPoint(ListP[i].X,ListP[i].Y);
                    writeLog("-- Object Point (Zoom): " + ListP[i].X.ToString() + " , " + ListP[i].Y.ToString());
                }

                for (int i = 0; i < ListA.Count; i++)
                {
                    FArea.AddPoint(ListA[i].X, ListA[i].Y);
                    writeLog("-- Area Point (Zoom): " + ListA[i].X.ToString() + " , " + ListA[i].Y.ToString());
                }

                // Only the area figure is completed here. The lists are cleared afterwards because
                // their points have already been copied into the figures.
                FArea.Complete();
                ListP.Clear();
                ListA.Clear();
                pictureBoxZoom.Refresh();
            }

            return Completed;
        }

        /// <summary>
        /// Measures the first loaded picture as "Area1", then loads each remaining picture with the
        /// saved width and height and measures it as "Area" plus its list position plus one.
        /// </summary>
        private void testCalculateAreaFromPicturesToolStripMenuItem_Click(object sender, EventArgs e)
        {

            setCursor(Cursors.Default);
            FunctionInt = 6;

            testCalculateAreaForActualPicture(ActualPictureFileName, "Area1");
            FillTextBoxWithResults(textBoxResults, rm.GetString("String060", CultureClass.culture), rm.GetString("String067", CultureClass.culture));

            for (int i = 1; i < PictureFileNameList.Count; i++)
            {
                // A picture whose markers fail detection is skipped, but its number is still used
                // up, so the result names stay tied to the file order.
                bool Completed = testOpenPictureAndLoadPoints(PictureFileNameList[i]);

                if (Completed)
                {
                    testEnterDimentionToObject(ObjectWidth, ObjectHeight);
                    ObjectSelection_MenuOptionsStatus();
                    AreaSelection_MenuOptionsStatus();

                    // The perspective matrix and image are rebuilt for each picture because every
                    // picture has its own object corners.
                    if (IsPerspCorrection)
                    {
                        CalculatePerspective_Matrix(FObject);
                        CalculatePerspective_Image(FObject);
                        ShowPerspectivePictureBox(true);
                        pictureBoxPerspective.Refresh();
                    }

                    testCalculateAreaForActualPicture(ActualPictureFileName, "Area" + (i + 1).ToString());
                    FillTextBoxWithResults(textBoxResults, rm.GetString("String060", CultureClass.culture), rm.GetString("String067", CultureClass.culture));
                }
            }

            // All collected results are saved once, after the whole list has been processed.
            saveTestResultsToolStripMenuItem_Click(sender,e);

            FunctionInt = FUNCTION_NOTHING;
            AreaCalculation_MenuOptionsStatus();
        }

        /// <summary>
        /// Calculates FArea's real area for the loaded picture, paints both outlines onto a copy of
        /// the image, saves it as a JPEG beside the source file and records the value under
        /// AreaName.
        /// </summary>
        private void testCalculateAreaForActualPicture(string PictureName, string AreaName)
        {
            writeLog("-- testCalculateAreaForActualPicture");

            Cursor = Cursors.WaitCursor;

            List<Point> ListP = new List<Point>();
            double SumPersp;
            List<Point> ListA = new List<Point>();

            if (IsPerspCorrection)
            {
                // A new result entry is opened, named after the output file. For "C:\pics\a.bmp"
                // the output is "C:\pics\a.bmp_Persp.jpg" and the entry is "a.bmp_Persp.jpg".
                Measurements.AddMeasureResult(Path.GetFileName(PictureName + "_Persp.jpg"));

                // The object's corners are moved into perspective-corrected coordinates. The sum
                // from CalculateGreenArea on these points is then passed, with the object's real
                // area, to the area calculation as its reference.
                ListP = Utils.TransformPointListWithMatrix(FObject.Points, TMatrix_OrigToPersp);
                //Realwidth & RealHeight

                FObject.CalculateRealArea();

                SumPersp = FObject.CalculateGreenArea(ListP);

                // The area vertices must use the same transformation as the object corners so both
                // are measured in the same space.
                ListA = Utils.TransformPointListWithMatrix(FArea.Points, TMatrix_OrigToPersp);
                FArea.CalculateRealArea(FObject.AreaValue, SumPersp, ListA);

                Bitmap Pic;
                // An existing perspective bitmap is copied so the original is not drawn on.
                // Without one, a new image is built from OriginalPicture using the inverse matrix
                // and the stored bounds.
                if (PerspPicture != null)
                {
                    Pic = new Bitmap(PerspPicture);
                }
                else
                    Pic = Utils.MakePerspectivePicture(OriginalPicture, TMatrix_PerspToOrig, FObject, MinX_PerspPicture, MinY_PerspPicture, MaxX_PerspPicture, MaxY_PerspPicture);

                Graphics PGr = Graphics.FromImage(Pic);
                Utils.PaintPointList(PGr, ListP, FObject.ObjectColor);
                Utils.PaintPointList(PGr, ListA, FArea.AreaColor);
                PGr.Dispose();

                Pic.Save(PictureName + "_Persp.jpg", ImageFormat.Jpeg);
                Pic.Dispose();
            }
            else
            {
                // Without correction, the untransformed pixel points are used throughout, and the
                // output is named with "_Orig.jpg" instead.
                Measurements.AddMeasureResult(Path.GetFileName(PictureName + "_Orig.jpg"));

                //Realwidth & RealHeight
                FObject.CalculateRealArea();

                double SumNoPersp = FObject.CalculateGreenArea(FObject.Points);

                FArea.CalculateRealArea(FObject.AreaValue, SumNoPersp, FArea.Points);

                Bitmap Pic = new Bitmap(OriginalPicture);
                Graphics Gr = Graphics.FromImage(Pic);

                Utils.PaintPointList(Gr, FObject.Points, FObject.ObjectColor);
                Utils.PaintPointList(Gr, FArea.Points, FArea.AreaColor);
                Gr.Dispose();

                Pic.Save(PictureName + "_Orig.jpg", ImageFormat.Jpeg);
                Pic.Dispose();
            }

            // The area value is added to the newest result entry, which is the one opened at the
            // start of this method.
            MeasureResultClass MRC = Measurements.GetLast();
            MRC.AddAreaResult(AreaName, FArea.AreaValue);

            writeLog("-- Area Results: " + FArea.AreaValue.ToString() + " ㎡");

            setCursor(Cursors.Default);
        }

        /// <summary>
        /// Measures the current picture at the present zoom level and then at every zoom-out step
        /// until ZoomOut returns false. Each level gets its own perspective matrix and image, and
        /// its result is named from PictureFileName and IncSize.
        /// </summary>
        private void testZoomToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            FunctionInt = 6;

            testCalculatePerspective_Matrix_Zoom(FObject, TMatrix_OrigToZoomPoints);
            testCalculatePerspective_Image(ZoomPicture);

            ShowPerspectivePictureBox(true);
            pictureBoxPerspective.Refresh();

            testCalculateAreaForActualPicture_Zoom(PictureFileName + IncSize.ToString(), "Area1");
            FillTextBoxWithResults(textBoxResults, rm.GetString("String060", CultureClass.culture), rm.GetString("String067", CultureClass.culture));

            int i = 1;
            // Each pass recomputes the matrix from the current ZoomPicture before measuring,
            // because the zoom image changes with every step.
            while (ZoomOut())
            {
                testCalculatePerspective_Matrix_Zoom(FObject, TMatrix_OrigToZoomPoints);
                testCalculatePerspective_Image(ZoomPicture);

                ShowPerspectivePictureBox(true);
                pictureBoxPerspective.Refresh();

                testCalculateAreaForActualPicture_Zoom(PictureFileName + IncSize.ToString(), "Area" + (i + 1).ToString());
                i++;
                FillTextBoxWithResults(textBoxResults, rm.GetString("String060", CultureClass.culture), rm.GetString("String067", CultureClass.culture));
            }

            // All levels are saved together once the zoom-out loop has ended.
            saveTestResultsToolStripMenuItem_Click(sender, e);

            FunctionInt = FUNCTION_NOTHING;
            AreaCalculation_MenuOptionsStatus();

            setCursor(Cursors.Default);
        }

        /// <summary>
        /// Paints every non-empty figure onto a copy of PerspPicture and saves it as
        /// PerspPicture.jpg in the application's startup folder, replacing any earlier file of that
        /// name. When no perspective image exists, only a message is shown.
        /// </summary>
        private void testSavePerspPictureWithPointsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (PerspPicture != null)
            {

                Cursor = Cursors.WaitCursor;

                Bitmap Pic = new Bitmap(PerspPicture);
                Graphics Gp = Graphics.FromImage(Pic);

                if (FObject != null)
                {
                    if (FObject.Points.Count > 0)
                    {
                        // Figures are kept in original-image coordinates and are moved into the
                        // perspective image through the original-to-perspective matrix, offset by
                        // the image's minimum X and Y, and, when IsBigPersp is set, through the
                        // big-to-small matrix.
                        FObject.TransfPaint(Gp, TMatrix_OrigToPersp, MinX_PerspPicture, MinY_PerspPicture, IsBigPersp, TMatrix_BigToSmallPersp);
                    }
                }

                if (FArea != null)
                {
                    if (FArea.Points.Count > 0)
                    {
                        FArea.TransfPaint(Gp, TMatrix_OrigToPersp,  MinX_PerspPicture, MinY_PerspPicture, IsBigPersp, TMatrix_BigToSmallPersp);
                    }
                }

                if (FAreaRem != null)
                {
                    if (FAreaRem.AreaList.Count > 0)
                    {
                        FAreaRem.TransfPaint(Gp, TMatrix_OrigToPersp, MinX_PerspPicture, MinY_PerspPicture,  IsBigPersp, TMatrix_BigToSmallPersp);
                    }
                }

                if (FLineList != null)
                {
                    if (FLineList.FigureList.Count > 0)
                    {
                        FLineList.TransfPaint(Gp, TMatrix_OrigToPersp, MinX_PerspPicture, MinY_PerspPicture, IsBigPersp, TMatrix_BigToSmallPersp);
                    }
                }

                if (PRegions != null)
                {
                    if (PRegions.RegionList.Count > 0)
                    {
                        // Regions are painted with their own coordinates and do not go through the
                        // perspective matrices.
                        PRegions.PaintActiveRegions(Gp);
                    }
                }

                Gp.Dispose();
                Pic.Save(Path.Combine(Application.StartupPath, "PerspPicture.jpg"), ImageFormat.Jpeg);
                Pic.Dispose();

                Cursor = Cursors.Default;
                MessageBox.Show("The PerspPicture was saved in the path " + Application.StartupPath, "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
                MessageBox.Show("PerspPicture not exist", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Computes the original-to-perspective and perspective-to-original matrices and the
        /// perspective image bounds from ZoomPicture and the object's corners, writing them into
        /// the form's fields.
        /// </summary>
        private void testCalculatePerspective_Matrix_Zoom(MeasureObject Fig, double[,] TMatrix_OrigToZoom)
        {
            Utils.MakePerspectiveMatrix_Zoom(ZoomPicture, Fig, sw,
                                          ref TMatrix_OrigToPersp,
                                          ref TMatrix_PerspToOrig,
                                          ref MinX_PerspPicture,
                                          ref MinY_PerspPicture,
                                          ref MaxX_PerspPicture,
                                          ref MaxY_PerspPicture,
                                          TMatrix_OrigToZoom);

            // The old perspective bitmap is released and set to null, because it no longer matches
            // the new matrices.
            if (PerspPicture != null)
            {
                PerspPicture.Dispose();
                PerspPicture = null;
            }

            writeLog("-- PerspMatrix(Zoom) Calculation Completed");
        }

        /// <summary>
        /// Builds PerspPicture from ZoomPicture using the matrices and bounds set by
        /// testCalculatePerspective_Matrix_Zoom, which therefore has to run first. The cursor in
        /// use on entry is restored when the build finishes.
        /// </summary>
        private void testCalculatePerspective_Image(Bitmap APicture)
        {
            Cursor ActualCursor = Cursor;

            Cursor = Cursors.WaitCursor;

            if (PerspPicture != null)
            {
                PerspPicture.Dispose();
            }
            PerspPicture = Utils.MakePerspectivePicture(ZoomPicture, TMatrix_PerspToOrig, FObject, MinX_PerspPicture, MinY_PerspPicture, MaxX_PerspPicture, MaxY_PerspPicture);

            Cursor = ActualCursor;
            writeLog("-- PerspImage creation Completed");
        }

        #endregion
    }
}
