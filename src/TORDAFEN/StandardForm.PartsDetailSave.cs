/*
 * Lets the user move or delete measured results between building parts, sync the part list with a
 * settings dialog, save the part list as the initial set, and export detailed results to CSV or
 * PDF. Two structures are kept in step: PartList, which holds each part's area and distance
 * measurements, and resultDataGridView, whose rows store the owning part ID in cell 3, the measure
 * type in cell 4, the measure ID in cell 5 and the view name in cell 6. selectedMeasureIndex holds
 * the chosen result row, and -2 is the value it is reset to once the row is used. Every edit sets
 * NeedSaveResults and repaints pictureBoxZoom, and each step is traced through writeLog.
 */
using System;
using System.IO;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Resources;
using PdfiumViewer;

namespace TORDAFEN
{
    public partial class StandardForm : Form
    {
        /// <summary>
        /// Moves the selected result row's measurement from its current part to the part chosen in
        /// changePartComboBox1, then updates the grid row, colours and the save flag to match.
        /// </summary>
        private void changePartButton1_Click(object sender, EventArgs e)
        {
            writeLog("-- changePartButton1_Click");
            // An index outside the grid means no valid row is selected; the user gets an error and
            // the selection is reset to -2 so later clicks start clean.
            if (selectedMeasureIndex < 0 || selectedMeasureIndex >= resultDataGridView.Rows.Count)
            {
                MessageBox.Show(rm.GetString("String119", CultureClass.culture), rm.GetString("String014", CultureClass.culture), MessageBoxButtons.OK, MessageBoxIcon.Error);
                selectedMeasureIndex = -2;
                writeLog(" --changePartButton1_Click select end " + rm.GetString("String119", CultureClass.culture));
                return;
            }

            // newPartID is used directly as a PartList position below, so the combo's values are
            // expected to be list positions, not arbitrary IDs.
            int newPartID = int.Parse(changePartComboBox1.SelectedValue.ToString());
            // The grid cells hold strings, so each hidden column is parsed back to the number or
            // enum it stands for.
            int currentPartID = int.Parse((string)resultDataGridView.Rows[selectedMeasureIndex].Cells[3].Value);
            int measureType = int.Parse((string)resultDataGridView.Rows[selectedMeasureIndex].Cells[4].Value);
            int measureID = int.Parse((string)resultDataGridView.Rows[selectedMeasureIndex].Cells[5].Value);
            ViewType changeView = (ViewType)Enum.Parse(typeof(ViewType), (string)(resultDataGridView.Rows[selectedMeasureIndex].Cells[6].Value), true);


            // Turns the part ID stored in the row into a position in PartList. If no part matches,
            // currentPartListIndex stays -1.
            int currentPartListIndex = -1;
            int pIndex = 0;
            foreach (BuildingPartObject partObject in PartList)
            {
                if (partObject.partID == currentPartID)
                {
                    currentPartListIndex = pIndex;
                    break;
                }
                pIndex++;
            }
            // The current position is compared with the chosen position. If they are equal the
            // measurement already belongs to that part, so the selection is just cleared and
            // nothing moves.
            if (currentPartListIndex == newPartID)
            {
                setTabButtonMenuEnabled(false);
                resultDataGridView.ClearSelection();
                return;
            }
            int newMeasureID = -1;
            int foundIndex = -1;
            ViewType view = ViewType.None;
            // Measure type 6 is handled as an area, which is stored as two index-aligned lists
            // (targetAreaList and removeAreaList). Every other type is handled as a distance line.
            if (measureType == 6)
            {

                // findResultIndex locates the measurement by its ID inside the old part's list.
                // The same index is then used for both area lists because they are kept in pairs.
                foundIndex = PartList[currentPartListIndex].findResultIndex(measureID, (int)MeasureType.Area);
                // The measurement is renumbered from the destination part's issueResultID, and the
                // new ID is written to cell 5 later, so later lookups with findResultIndex in the
                // new part can find it.
                PartList[currentPartListIndex].targetAreaList[foundIndex].ID = PartList[newPartID].issueResultID();
                PartList[currentPartListIndex].targetAreaList[foundIndex].AreaColor = PartList[newPartID].partColor;
                PartList[currentPartListIndex].targetAreaList[foundIndex].isDisplay = false;
                newMeasureID = PartList[currentPartListIndex].targetAreaList[foundIndex].ID;

                // The view is read here so that cell 6 of the row can be refreshed once the move
                // is done.
                view = PartList[currentPartListIndex].targetAreaList[foundIndex].View;
                // The object is added to the new part before it is removed from the old one,
                // because foundIndex points into the old lists. The removal area is moved along
                // with its target area so the index pairing holds in both parts.
                PartList[newPartID].targetAreaList.Add(PartList[currentPartListIndex].targetAreaList[foundIndex]);
                PartList[newPartID].removeAreaList.Add(PartList[currentPartListIndex].removeAreaList[foundIndex]);

                PartList[currentPartListIndex].targetAreaList.RemoveAt(foundIndex);
                PartList[currentPartListIndex].removeAreaList.RemoveAt(foundIndex);

            }
            else
            {
                // A distance has a single list, so the move is the same as for an area but without
                // a paired removal entry.
                foundIndex = PartList[currentPartListIndex].findResultIndex(measureID, (int)MeasureType.Distance);
                PartList[currentPartListIndex].distanceList[foundIndex].ID = PartList[newPartID].issueResultID();
                PartList[currentPartListIndex].distanceList[foundIndex].LineColor = PartList[newPartID].partColor;

                newMeasureID = PartList[currentPartListIndex].distanceList[foundIndex].ID;
                view = PartList[currentPartListIndex].distanceList[foundIndex].View;
                PartList[currentPartListIndex].distanceList[foundIndex].isDisplay = false;

                PartList[newPartID].distanceList.Add(PartList[currentPartListIndex].distanceList[foundIndex]);
                PartList[currentPartListIndex].distanceList.RemoveAt(foundIndex);
            }

            // The row now points to its new owner and new ID, so a later change or delete looks in
            // the right part.
            resultDataGridView.Rows[selectedMeasureIndex].Cells[3].Value = newPartID.ToString();
            resultDataGridView.Rows[selectedMeasureIndex].Cells[5].Value = newMeasureID.ToString();
            resultDataGridView.Rows[selectedMeasureIndex].Cells[6].Value = view.ToString();


            // The colour cell and the selection colours of the text cells take the new part's
            // colour, matching the recoloured measurement drawn on the image.
            resultDataGridView.Rows[selectedMeasureIndex].Cells[2].Style.BackColor = PartList[newPartID].partColor;
            resultDataGridView.Rows[selectedMeasureIndex].Cells[0].Style.SelectionBackColor = PartList[newPartID].partColor;
            resultDataGridView.Rows[selectedMeasureIndex].Cells[1].Style.SelectionBackColor = PartList[newPartID].partColor;
            resultDataGridView.Rows[selectedMeasureIndex].Cells[2].Style.SelectionBackColor = PartList[newPartID].partColor;

            // The tooltips on the first two cells show the owning part's name, so they are updated
            // as well.
            resultDataGridView.Rows[selectedMeasureIndex].Cells[0].ToolTipText = PartList[newPartID].partName;
            resultDataGridView.Rows[selectedMeasureIndex].Cells[1].ToolTipText = PartList[newPartID].partName;

            // After the move the selection is dropped and the tab buttons are disabled, because no
            // row is selected any more.
            resultDataGridView.ClearSelection();
            selectedMeasureIndex = -2;
            setTabButtonMenuEnabled(false);

            // The zoomed picture is repainted so the moved measurement shows in its new colour,
            // and the results are marked as needing a save.
            pictureBoxZoom.Invalidate();
            NeedSaveResults = true;
            writeLog("-- changePartButton1_Click end");
        }


        /// <summary>
        /// Writes one line to the log writer sw and flushes at once, so each entry reaches the log
        /// even if the program stops right after.
        /// </summary>
        private void writeLog(String stringToWrite)
        {
            sw.WriteLine(stringToWrite);
            sw.Flush();
        }


        /// <summary>
        /// Removes the grid row at Index and the measurement that row refers to. The row's part ID,
        /// type and measure ID are read from its hidden cells to find that measurement.
        /// </summary>
        private void removeResultAt(int Index)
        {

            // These values must be read before the row is removed, because they are the only link
            // from the row to its measurement.
            int currentPartID = int.Parse((string)resultDataGridView.Rows[Index].Cells[3].Value);
            int measureType = int.Parse((string)resultDataGridView.Rows[Index].Cells[4].Value);
            int measureID = int.Parse((string)resultDataGridView.Rows[Index].Cells[5].Value);
            ViewType measureView = (ViewType)Enum.Parse(typeof(ViewType), (string)(resultDataGridView.Rows[Index].Cells[6].Value), true);


            int currentPartListIndex = -1;

            int pIndex = 0;
            foreach (BuildingPartObject partObject in PartList)
            {
                if (partObject.partID == currentPartID)
                {
                    currentPartListIndex = pIndex;
                    break;
                }
                pIndex++;
            }
            // If no part has the row's part ID, only the grid row is removed and PartList stays as
            // it is.
            if (currentPartListIndex > -1)
            {
                int foundIndex = -1;
                if (measureType == 6)
                {

                    // Area removals delete the same index from targetAreaList and removeAreaList,
                    // so the two lists stay aligned.
                    foundIndex = PartList[currentPartListIndex].findResultIndex(measureID, (int)MeasureType.Area);
                    PartList[currentPartListIndex].targetAreaList.RemoveAt(foundIndex);
                    PartList[currentPartListIndex].removeAreaList.RemoveAt(foundIndex);
                }
                else
                {
                    foundIndex = PartList[currentPartListIndex].findResultIndex(measureID, (int)MeasureType.Distance);
                    PartList[currentPartListIndex].distanceList.RemoveAt(foundIndex);
                }
            }
            // The selection is cleared before and after the removal, so no other row is left
            // selected once the row is gone.
            resultDataGridView.ClearSelection();
            resultDataGridView.Rows.RemoveAt(Index);
            resultDataGridView.ClearSelection();
        }

        /// <summary>
        /// Deletes the selected result after the user confirms with OK, then resets the selection,
        /// repaints and marks the results unsaved.
        /// </summary>
        private void deleteResultButton_Click(object sender, EventArgs e)
        {
            writeLog("-- deleteResultButton_Click");
            // As in changePartButton1_Click, an out-of-range index means nothing valid is
            // selected.
            if (selectedMeasureIndex < 0 || selectedMeasureIndex >= resultDataGridView.Rows.Count)
            {
                MessageBox.Show(rm.GetString("String119", CultureClass.culture), rm.GetString("String014", CultureClass.culture), MessageBoxButtons.OK, MessageBoxIcon.Error);
                selectedMeasureIndex = -2;
                return;
            }
            // Cancel returns with the data unchanged, and OK goes on to the delete.
            DialogResult dialogResult = MessageBox.Show(rm.GetString("String111", CultureClass.culture), rm.GetString("String110", CultureClass.culture), MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
            if (dialogResult == DialogResult.Cancel)
            {
                writeLog("-- deleteResultButton_Click Cancel");
                return;
            }

            removeResultAt(selectedMeasureIndex);
            selectedMeasureIndex = -2;
            setTabButtonMenuEnabled(false);

            pictureBoxZoom.Invalidate();
            NeedSaveResults = true;
            writeLog("-- deleteResultButton_Click end");
        }

        /// <summary>
        /// Writes the current PartList as the initial part set through
        /// KSXFileClass.writeInitialPart and confirms with a message. Known file errors become
        /// error dialogs and log entries.
        /// </summary>
        private void saveInitialPart()
        {
            writeLog("-- saveInitialPart");

            // The message at String117 only appears when the write returns without throwing.
            try
            {
                KSXFileClass.writeInitialPart(rm.GetString("String115", CultureClass.culture), PartList);
                MessageBox.Show(rm.GetString("String117", CultureClass.culture));
            }
            catch (FileNotFoundException ex2)
            {
                writeLog("saveInitialPart No Default part file" + ex2.Message);
            }
            catch (IOException ex2)
            {
                MessageBox.Show(rm.GetString("String091", CultureClass.culture), rm.GetString("String014", CultureClass.culture), MessageBoxButtons.OK, MessageBoxIcon.Error);
                writeLog("Error in saveInitialPart " + ex2.Message);
            }
            catch (UnauthorizedAccessException ex2)
            {
                MessageBox.Show(rm.GetString("String092", CultureClass.culture), rm.GetString("String014", CultureClass.culture), MessageBoxButtons.OK, MessageBoxIcon.Error);
                writeLog("Error in saveInitialPart " + ex2.Message);
            }
            catch (IndexOutOfRangeException ex2)
            {
                MessageBox.Show(rm.GetString("String094", CultureClass.culture), rm.GetString("String014", CultureClass.culture), MessageBoxButtons.OK, MessageBoxIcon.Error);
                writeLog("Error in saveInitialPart " + ex2.Message);
                writeLog(ex2.StackTrace);
            }

            writeLog("-- saveInitialPart end");
        }

        /// <summary>
        /// Does the same work as saveInitialPart, with the same error handling, only tagging its
        /// log lines with the button handler's name.
        /// </summary>
        private void saveInitialPartButton_Click(object sender, EventArgs e)
        {
            writeLog("-- saveInitialPartButton_Click");

            try
            {
                KSXFileClass.writeInitialPart(rm.GetString("String115", CultureClass.culture), PartList);
                MessageBox.Show(rm.GetString("String117", CultureClass.culture));
            }
            catch (FileNotFoundException ex2)
            {
                writeLog("saveInitialPartButton_Click No Default part file" + ex2.Message);
            }
            catch (IOException ex2)
            {
                MessageBox.Show(rm.GetString("String091", CultureClass.culture), rm.GetString("String014", CultureClass.culture), MessageBoxButtons.OK, MessageBoxIcon.Error);
                writeLog("Error in saveInitialPartButton_Click " + ex2.Message);
            }
            catch (UnauthorizedAccessException ex2)
            {
                MessageBox.Show(rm.GetString("String092", CultureClass.culture), rm.GetString("String014", CultureClass.culture), MessageBoxButtons.OK, MessageBoxIcon.Error);
                writeLog("Error in saveInitialPartButton_Click " + ex2.Message);
            }
            catch (IndexOutOfRangeException ex2)
            {
                MessageBox.Show(rm.GetString("String094", CultureClass.culture), rm.GetString("String014", CultureClass.culture), MessageBoxButtons.OK, MessageBoxIcon.Error);
                writeLog("Error in saveInitialPartButton_Click " + ex2.Message);
                writeLog(ex2.StackTrace);
            }

            writeLog("-- saveInitialPartButton_Click end");
        }

        /// <summary>
        /// Applies the edited part list from the settings dialog to PartList and to the two grids.
        /// It matches parts to dialog entries by position, so partInfoList[i] describes
        /// PartList[i].
        /// </summary>
        private void updatePartListWithPartList(List<PartInformation> partInfoList)
        {
            int newIndex = 0;

            // When the counts differ, PartList is trimmed from the end or extended with new parts.
            // The parts grid is then rebuilt so its rows match partInfoList one to one.
            if (PartList.Count != partInfoList.Count)
            {
                if (PartList.Count > partInfoList.Count)
                {
                    // Trimming drops the trailing parts, so the dialog is expected to remove parts
                    // only from the end. The part selection is reset because it may have pointed
                    // at a removed part.
                    PartList.RemoveRange(partInfoList.Count, PartList.Count - partInfoList.Count);
                    selectedPartIndex = -2;
                }
                else
                {
                    for (int j = PartList.Count; j < partInfoList.Count; j++)
                    {
                        BuildingPartObject newPart = new BuildingPartObject();
                        newPart.partName = partInfoList[j].partName;
                        newPart.partColor = partInfoList[j].partColor;
                        newPart.partUsed = partInfoList[j].isUsed;
                        // Appended parts take their list position as partID. For example, a third
                        // part added to a list of 2 gets partID 2.
                        newPart.partID = j;
                        PartList.Add(newPart);
                    }
                }

                partsColorDataGridView1.Rows.Clear();
                for (int j = 0; j < partInfoList.Count; j++)
                {
                    // Each rebuilt row starts with its check cell set to false and shows the
                    // part's name and colour.
                    partsColorDataGridView1.Rows.Add();
                    newIndex = partsColorDataGridView1.Rows.Count - 1;
                    partsColorDataGridView1.Rows[newIndex].Cells[0].Value = false;
                    partsColorDataGridView1.Rows[newIndex].Cells[1].Value = partInfoList[j].partName;
                    partsColorDataGridView1.Rows[newIndex].Cells[2].Style.SelectionBackColor = partInfoList[j].partColor;
                    partsColorDataGridView1.Rows[newIndex].Cells[2].Style.BackColor = partInfoList[j].partColor;
                    partsColorDataGridView1.ClearSelection();

                }

            }

            // Rows are addressed by i in partsColorDataGridView1, so when the counts were equal
            // the grid must already have one row per part.
            for (int i = 0; i < partInfoList.Count; i++)
            {

                bool display = true;
                // An isUsed value of 0 hides the part's row and all of its result rows, and any
                // other value shows them.
                if (partInfoList[i].isUsed == 0)
                {
                    display = false;
                }
                partsColorDataGridView1.Rows[i].Visible = display;
                for(int j = 0; j < resultDataGridView.Rows.Count;j++)
                {
                    int partID = int.Parse(resultDataGridView.Rows[j].Cells[3].Value.ToString());
                    if(partID == PartList[i].partID)
                    {
                        resultDataGridView.Rows[j].Visible = display;
                        // The result rows are recoloured before the dataModified branch below, so
                        // an edited colour is not yet applied here. updateResultWithPartList,
                        // which buttonUsed_Click calls afterwards, applies the new one.
                        resultDataGridView.Rows[j].Cells[2].Style.BackColor = PartList[i].partColor;
                        resultDataGridView.Rows[j].Cells[0].Style.SelectionBackColor = PartList[i].partColor;
                        resultDataGridView.Rows[j].Cells[1].Style.SelectionBackColor = PartList[i].partColor;
                        resultDataGridView.Rows[j].Cells[2].Style.SelectionBackColor = PartList[i].partColor;
                    }
                }
                PartList[i].partUsed = partInfoList[i].isUsed;
                // Only entries flagged dataModified copy their name and colour back into the part
                // and its grid row. The used flag is copied for every entry.
                if (partInfoList[i].dataModified == true)
                {
                    PartList[i].partName = partInfoList[i].partName;
                    PartList[i].partColor = partInfoList[i].partColor;

                    partsColorDataGridView1.Rows[i].Cells[0].Style.SelectionBackColor = PartList[i].partColor;
                    partsColorDataGridView1.Rows[i].Cells[1].Value = PartList[i].partName;
                    partsColorDataGridView1.Rows[i].Cells[1].Style.SelectionBackColor = PartList[i].partColor;
                    partsColorDataGridView1.Rows[i].Cells[2].Style.BackColor = PartList[i].partColor;
                    partsColorDataGridView1.Rows[i].Cells[2].Style.SelectionBackColor = PartList[i].partColor;
                }

            }
            partsColorDataGridView1.ClearSelection();
            partsColorDataGridView1.Invalidate();
        }

        /// <summary>
        /// Recolours every result row and every part's areas and lines to the part's current
        /// colour, and removes result rows whose part ID no longer exists in PartList.
        /// </summary>
        private void updateResultWithPartList()
        {
            for (int i = 0; i < resultDataGridView.Rows.Count; i++)
            {
                bool found = false;
                int partID = int.Parse(resultDataGridView.Rows[i].Cells[3].Value.ToString());
                // This scans all of PartList for each row. The part's measurements are recoloured
                // once for every grid row of that part, which gives the same result each time.
                for (int j = 0; j < PartList.Count; j++)
                {
                    if (partID == PartList[j].partID)
                    {
                        resultDataGridView.Rows[i].Cells[2].Style.BackColor = PartList[j].partColor;
                        resultDataGridView.Rows[i].Cells[0].Style.SelectionBackColor = PartList[j].partColor;
                        resultDataGridView.Rows[i].Cells[1].Style.SelectionBackColor = PartList[j].partColor;
                        resultDataGridView.Rows[i].Cells[2].Style.SelectionBackColor = PartList[j].partColor;

                        if (PartList[j].targetAreaList.Count > 0)
                        {
                            foreach (MeasureArea area in PartList[j].targetAreaList)
                            {
                                area.AreaColor = PartList[j].partColor;

                            }
                        }
                        if (PartList[j].distanceList.Count > 0)
                        {
                            foreach (MeasureLine line in PartList[j].distanceList)
                            {
                                line.LineColor = PartList[j].partColor;
                            }
                        }
                        found = true;
                    }

                }
                // After a removal, i is stepped back so the row that moved into slot i is checked
                // next. For example, with rows 0 to 3 and row 1 removed, i goes back to 0, then
                // the loop moves it to 1, which is the old row 2.
                if (!found)
                {
                    resultDataGridView.Rows.RemoveAt(i);
                    i--;
                }
            }
        }

        /// <summary>
        /// Adds one PartInformation per part, in PartList order, to infoList for the settings
        /// dialog. hasData is true when the part has at least one area or distance measurement.
        /// </summary>
        private void createPartInfoData(List<PartInformation> infoList)
        {
            foreach (BuildingPartObject Part in PartList)
            {
                PartInformation newPartInfo = new PartInformation();
                newPartInfo.partName = Part.partName;
                newPartInfo.partColor = Part.partColor;
                newPartInfo.isUsed = Part.partUsed;
                newPartInfo.hasData = false;
                if (Part.targetAreaList.Count > 0 || Part.distanceList.Count > 0)
                {
                    newPartInfo.hasData = true;
                }
                infoList.Add(newPartInfo);
            }
        }

        /// <summary>
        /// Opens the part settings dialog with a copy of the part data. On OK it applies the result
        /// in order: the part list, then the part combo, then the result rows and colours.
        /// </summary>
        private void buttonUsed_Click(object sender, EventArgs e)
        {
            writeLog("-- buttonUsed_Click ");


            DisplaySettingsForm editPartList = new DisplaySettingsForm();
            editPartList.Text = rm.GetString("String122", CultureClass.culture);
            // The data list is filled before createDataGrid, because the dialog builds its grid
            // from that list.
            createPartInfoData(editPartList.partDataList);
            editPartList.createDataGrid();
            editPartList.isPartListNeedSave = NeedSaveInitialPart;
            if (editPartList.ShowDialog() == DialogResult.OK)
            {
                updatePartListWithPartList(editPartList.partDataList);
                updateChangePartComboBox();
                // This must run after updatePartListWithPartList so that result rows of removed
                // parts are dropped and edited colours reach the rows and drawings.
                updateResultWithPartList();
                NeedSaveInitialPart = editPartList.isPartListNeedSave;
            }
            // Log lines gathered by the dialog are copied into the form's log whether the dialog
            // was accepted or cancelled.
            foreach (string s in editPartList.writeLogList)
            {
                writeLog(s);
            }
        }

        /// <summary>
        /// Asks for a target file and writes the detailed results as PDF when the chosen extension
        /// is .pdf, or as CSV otherwise.
        /// </summary>
        private void saveDetailToolStripMenuItem_Click(object sender, EventArgs e)
        {
            writeLog("-- saveDetailToolStripMenuItem_Click ");
            // isWriteDetail is set before saving, and saveDetailedCSV passes it on to writeToCSV.
            isWriteDetail = true;
            try
            {
                saveFileDialog1.Filter = "CSV (*.csv)|*.csv|PDF (*.pdf)|*.pdf";
                saveFileDialog1.FilterIndex = 1;
                // The suggested name is the picture's base name, an underscore, a localised label
                // and today's date as yyyyMMdd. The extension comes from the selected filter.
                saveFileDialog1.FileName = Path.GetFileNameWithoutExtension(PictureFileName) + "_" + rm.GetString("String120", CultureClass.culture) + DateTime.Today.ToString("yyyyMMdd");
                saveFileDialog1.Title = rm.GetString("String019", CultureClass.culture);
                saveFileDialog1.RestoreDirectory = true;
                if (saveFileDialog1.ShowDialog() == DialogResult.OK && saveFileDialog1.FileName != "")
                {
                    writeLog("-- File Name:" + saveFileDialog1.FileName);
                    // The extension is lowercased, so ".PDF" also goes to the PDF writer. Any
                    // other extension, or none, produces CSV.
                    string extension = Path.GetExtension(saveFileDialog1.FileName).ToLowerInvariant();

                    if (extension != ".pdf")
                    {
                        saveDetailedCSV(saveFileDialog1.FileName);
                    }
                    else
                    {
                        saveDetailedPDFJet(saveFileDialog1.FileName);
                    }


                }
                else
                {
                    writeLog("-- Save cancelled ");
                }

            }
            catch (IOException ex2)
            {
                MessageBox.Show(rm.GetString("String091", CultureClass.culture), rm.GetString("String014", CultureClass.culture), MessageBoxButtons.OK, MessageBoxIcon.Error);
                writeLog("Error in saveResult " + ex2.Message);

            }

            writeLog("-- saveDetailToolStripMenuItem_Click end");
        }


        /// <summary>
        /// Collects titles, picture names, column headers and per-part results into a
        /// MeasureResultFile and writes it as CSV, then writes the declaration list to the same
        /// file name if one exists.
        /// </summary>
        private void saveDetailedCSV(string fileName)
        {
            writeLog("-- saving Result in " + fileName);

            MeasureResultFile measureResultDataFile = new MeasureResultFile();
            // Leading commas in the header strings push text into later CSV columns. For example,
            // cns + label puts the label in the third column.
            string cn = ",";
            string cns = ",,";



            measureResultDataFile.titleFile = rm.GetString("String128", CultureClass.culture) + cns + cns + rm.GetString("String132", CultureClass.culture) + cn + DateTime.Now.ToString("yyyy / MM / dd"); ;
            measureResultDataFile.titleArea = cn + rm.GetString("String040", CultureClass.culture);
            measureResultDataFile.titleLength = cn + rm.GetString("String219", CultureClass.culture);

            // A picture name line is added only for the views that have a file name set. The name
            // is written without its folder or extension.
            if (string.IsNullOrEmpty(PictureFileNameSingle) == false)
            {
                measureResultDataFile.imageFileName = rm.GetString("String204", CultureClass.culture) + cn + System.IO.Path.GetFileNameWithoutExtension(PictureFileNameSingle);
            }
            if (string.IsNullOrEmpty(PictureFileNameN) == false)
            {
                measureResultDataFile.imageFileNameN = rm.GetString("String189", CultureClass.culture) + cn + System.IO.Path.GetFileNameWithoutExtension(PictureFileNameN);
            }
            if (string.IsNullOrEmpty(PictureFileNameS) == false)
            {
                measureResultDataFile.imageFileNameS = rm.GetString("String190", CultureClass.culture) + cn + System.IO.Path.GetFileNameWithoutExtension(PictureFileNameS);
            }
            if (string.IsNullOrEmpty(PictureFileNameE) == false)
            {
                measureResultDataFile.imageFileNameE = rm.GetString("String191", CultureClass.culture) + cn + System.IO.Path.GetFileNameWithoutExtension(PictureFileNameE);
            }
            if (string.IsNullOrEmpty(PictureFileNameW) == false)
            {
                measureResultDataFile.imageFileNameW = rm.GetString("String192", CultureClass.culture) + cn + System.IO.Path.GetFileNameWithoutExtension(PictureFileNameW);
            }
            measureResultDataFile.headerResultDetail = cns + rm.GetString("String124", CultureClass.culture) + cn + rm.GetString("String125", CultureClass.culture) + cn + rm.GetString("String134", CultureClass.culture) + cn + rm.GetString("String126", CultureClass.culture) + cn + rm.GetString("String145", CultureClass.culture) + cn + rm.GetString("String210", CultureClass.culture);
            measureResultDataFile.headerTotalResult = cns + rm.GetString("String124", CultureClass.culture) + cn + rm.GetString("String127", CultureClass.culture) + cn + rm.GetString("String128", CultureClass.culture) + cn + rm.GetString("String126", CultureClass.culture);
            measureResultDataFile.titleTotalResult = rm.GetString("String128", CultureClass.culture);
            measureResultDataFile.titleResultDetail = rm.GetString("String129", CultureClass.culture);
            measureResultDataFile.areaUnit = rm.GetString("String130", CultureClass.culture);
            measureResultDataFile.distanceUnit = rm.GetString("String131", CultureClass.culture);

            measureResultDataFile.titlePart = cns + rm.GetString("String127", CultureClass.culture) + ",";
            foreach (BuildingPartObject objPart in PartList)
            {
                // Only parts whose partUsed is 1 are exported. Parts with no areas and no
                // distances add no entries.
                if (objPart.partUsed == 1)
                {
                    if (objPart.targetAreaList.Count > 0)
                    {
                        // calcTotal is called before the totals are read, so totalAreaValue and
                        // totalDistance reflect the current lists.
                        objPart.calcTotal();
                        MeasureResultPartAreaData resultAreaData = new MeasureResultPartAreaData();
                        resultAreaData.partName = objPart.partName;
                        resultAreaData.totalAreaValue = objPart.totalAreaValue;
                        for (int n = 0; n < objPart.targetAreaList.Count; n++)
                        {
                            // The exported area is the net value, the measured area minus the
                            // total of its paired removal areas. For example, 50.0 minus 8.5 gives
                            // 41.5. The two lists are indexed together with n.
                            double outputArea = objPart.targetAreaList[n].AreaValue - objPart.removeAreaList[n].TotalAreaValue;
                            AreaInformation areaInfo = new AreaInformation();
                            areaInfo.areaName = objPart.targetAreaList[n].AreaName;
                            areaInfo.areaValue = outputArea;
                            // The roof pitch text of the area is exported as its note.
                            areaInfo.notesString = objPart.targetAreaList[n].PitchOfRoof;

                            string viewStr = string.Empty;
                            // Each view maps to a localised name. A view value not listed in the
                            // switch leaves the text empty.
                            switch (objPart.targetAreaList[n].View)
                            {

                                case ViewType.None:
                                    viewStr = rm.GetString("String209", CultureClass.culture);
                                    break;
                                case ViewType.North:
                                    viewStr = rm.GetString("String205", CultureClass.culture);

                                    break;
                                case ViewType.South:
                                    viewStr = rm.GetString("String206", CultureClass.culture);
                                    break;
                                case ViewType.East:
                                    viewStr = rm.GetString("String207", CultureClass.culture);
                                    break;
                                case ViewType.West:
                                    viewStr = rm.GetString("String208", CultureClass.culture);
                                    break;
                            }
                            areaInfo.viewString = viewStr;


                            resultAreaData.resultDetailList.Add(areaInfo);
                        }
                        measureResultDataFile.areaResultList.Add(resultAreaData);
                    }

                    if (objPart.distanceList.Count > 0)
                    {
                        objPart.calcTotal();
                        MeasureResultPartDistanceData resultDistanceData = new MeasureResultPartDistanceData();
                        resultDistanceData.partName = objPart.partName;
                        resultDistanceData.totalDistanceValue = objPart.totalDistance;
                        foreach (MeasureLine lineObj in objPart.distanceList)
                        {
                            MeasuredResultDistanceData distanceInfo = new MeasuredResultDistanceData();
                            distanceInfo.distanceName = lineObj.LineName;
                            // The code takes the last DistanceList entry as the line's total and
                            // the entries before it as the segment details. For example, [3.0,
                            // 4.5, 7.5] gives a total of 7.5 with details 3.0 and 4.5.
                            distanceInfo.totalDistance = lineObj.DistanceList[lineObj.DistanceList.Count - 1];


                            string viewStr = string.Empty;
                            switch (lineObj.View)
                            {

                                case ViewType.None:
                                    viewStr = rm.GetString("String209", CultureClass.culture);
                                    break;
                                case ViewType.North:
                                    viewStr = rm.GetString("String205", CultureClass.culture);

                                    break;
                                case ViewType.South:
                                    viewStr = rm.GetString("String206", CultureClass.culture);
                                    break;
                                case ViewType.East:
                                    viewStr = rm.GetString("String207", CultureClass.culture);
                                    break;
                                case ViewType.West:
                                    viewStr = rm.GetString("String208", CultureClass.culture);
                                    break;
                            }
                            distanceInfo.viewString = viewStr;


                            for (int n = 0; n < lineObj.DistanceList.Count - 1; n++)
                            {
                                distanceInfo.distanceDetail.Add(lineObj.DistanceList[n]);
                            }
                            resultDistanceData.resultDetailList.Add(distanceInfo);
                        }
                        measureResultDataFile.distanceResultList.Add(resultDistanceData);
                    }
                }
            }

            // The measurements are written first and the declarations go to the same file name
            // afterwards.
            measureResultDataFile.writeToCSV(fileName, isWriteDetail);
            if (DeclarationList != null)
            {
                DeclarationList.writeToCSV(fileName);
            }
        }

        /// <summary>
        /// Builds an A4 portrait PDF with one page for each loaded picture, in the fixed order
        /// single, north, south, east, west. Each page shows the coloured picture at the top and
        /// the results table for that view below it.
        /// </summary>
        private void saveDetailedPDFJet(string fileName)
        {
            writeLog("-- saving Result in " + fileName);

            // The file is created or overwritten before any page is built, so a failure partway
            // can leave an incomplete PDF; the stream is closed either way.
            using var stream = new BufferedStream(new FileStream(fileName, FileMode.Create));
            var pdf = new PDFjet.NET.PDF(stream);

            // Helvetica is a PDF core font, so it needs no font file.
            var f1 = new PDFjet.NET.Font(pdf, PDFjet.NET.CoreFont.HELVETICA);


            // px is the left and right margin, in points, for the results tables.
            float px = 30f;

            PDFjet.NET.Image imageSingle = null;
            PDFjet.NET.Page pageSingle = null;

            PDFjet.NET.Image imageN = null;
            PDFjet.NET.Page pageN = null;

            PDFjet.NET.Image imageSouth = null;
            PDFjet.NET.Page pageSouth = null;

            PDFjet.NET.Image imageE = null;
            PDFjet.NET.Page pageE = null;

            PDFjet.NET.Image imageW = null;
            PDFjet.NET.Page pageW = null;


            float scale = 0.5f;
            // Each view block does the same steps, and a view whose picture is null gets no page.
            if (SinglePicture != null)
            {
                pageSingle = new PDFjet.NET.Page(pdf, PDFjet.NET.A4.PORTRAIT);
                // The coloured picture is written to memory as JPEG and the stream is rewound to
                // position 0 so PDFjet reads the image from its start.
                var ms = new MemoryStream();
                ColoredImageForView(ViewType.None).Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                ms.Position = 0;
                imageSingle = new PDFjet.NET.Image(pdf, ms, PDFjet.NET.ImageType.JPG);
                // The picture is scaled to half the page height. A4 portrait is 595 by 842 points,
                // so a picture 1684 pixels high gets scale 421/1684 = 0.25.
                scale = (PDFjet.NET.A4.PORTRAIT[1] / 2) / SinglePicture.Height;
                imageSingle.ScaleBy(scale);
                // The picture is centred horizontally at the top of the page. For example, 2000
                // pixels at 0.25 is 500 points wide, so x is 297.5 minus 250, which is 47.5.
                imageSingle.SetLocation((PDFjet.NET.A4.PORTRAIT[0] / 2) - SinglePicture.Width * scale / 2, 0f);
                // DrawOn returns the point where drawing ended, and pos[1] is used as the y value
                // so the tables start just below the picture.
                float[] pos = imageSingle.DrawOn(pageSingle);
                PDFjet.NET.Table t = TableOfResultsInPDFForViewFromStartRow(pdf, ViewType.None, 0);
                t.SetLocation(px, pos[1]);
                t.DrawOn(pageSingle);
                int t2Row = 0;
                // NumberOfRowForView returns the row count for the view and sets t2Row to the row
                // where a second table should begin.
                int rowCount = NumberOfRowForView(ViewType.None, ref t2Row);
                // When there are more than 15 rows, a second table starting at t2Row is
                // right-aligned at the page width minus the margin and the table's own width,
                // level with the first table.
                if (rowCount > 15)
                {
                    PDFjet.NET.Table t2 = TableOfResultsInPDFForViewFromStartRow(pdf, ViewType.None, t2Row);
                    t2.SetLocation(pageSingle.width - px - t2.GetWidth(), pos[1]);
                    t2.DrawOn(pageSingle);
                }
            }
            if (NorthPicture != null)
            {
                pageN = new PDFjet.NET.Page(pdf, PDFjet.NET.A4.PORTRAIT);
                var ms = new MemoryStream();
                ColoredImageForView(ViewType.North).Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                ms.Position = 0;
                imageN = new PDFjet.NET.Image(pdf, ms, PDFjet.NET.ImageType.JPG);
                scale = (PDFjet.NET.A4.PORTRAIT[1] / 2) / NorthPicture.Height;
                imageN.ScaleBy(scale);
                imageN.SetLocation((PDFjet.NET.A4.PORTRAIT[0] / 2) - NorthPicture.Width * scale / 2, 0f);
                float[] pos = imageN.DrawOn(pageN);
                PDFjet.NET.Table t = TableOfResultsInPDFForViewFromStartRow(pdf, ViewType.North, 0);
                t.SetLocation(px, pos[1]);
                t.DrawOn(pageN);
                int t2Row = 0;
                int rowCount = NumberOfRowForView(ViewType.North, ref t2Row);
                if (rowCount > 15)
                {
                    PDFjet.NET.Table t2 = TableOfResultsInPDFForViewFromStartRow(pdf, ViewType.North, t2Row);
                    t2.SetLocation(pageN.width - px - t2.GetWidth(), pos[1]);
                    t2.DrawOn(pageN);
                }
            }
            if (SouthPicture != null)
            {
                pageSouth = new PDFjet.NET.Page(pdf, PDFjet.NET.A4.PORTRAIT);
                var ms = new MemoryStream();
                ColoredImageForView(ViewType.South).Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                ms.Position = 0;
                imageSouth = new PDFjet.NET.Image(pdf, ms, PDFjet.NET.ImageType.JPG);
                scale = (PDFjet.NET.A4.PORTRAIT[1] / 2) / SouthPicture.Height;
                imageSouth.ScaleBy(scale);
                imageSouth.SetLocation((PDFjet.NET.A4.PORTRAIT[0] / 2) - SouthPicture.Width * scale / 2, 0f);
                float[] pos = imageSouth.DrawOn(pageSouth);
                PDFjet.NET.Table t = TableOfResultsInPDFForViewFromStartRow(pdf, ViewType.South, 0);
                t.SetLocation(px, pos[1]);
                t.DrawOn(pageSouth);
                int t2Row = 0;
                int rowCount = NumberOfRowForView(ViewType.South, ref t2Row);
                if (rowCount > 15)
                {
                    PDFjet.NET.Table t2 = TableOfResultsInPDFForViewFromStartRow(pdf, ViewType.South, t2Row);
                    t2.SetLocation(pageSouth.width - px - t2.GetWidth(), pos[1]);
                    t2.DrawOn(pageSouth);
                }
            }
            if (EastPicture != null)
            {
                pageE = new PDFjet.NET.Page(pdf, PDFjet.NET.A4.PORTRAIT);
                var ms = new MemoryStream();
                ColoredImageForView(ViewType.East).Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                ms.Position = 0;
                imageE = new PDFjet.NET.Image(pdf, ms, PDFjet.NET.ImageType.JPG);
                scale = (PDFjet.NET.A4.PORTRAIT[1] / 2) / EastPicture.Height;
                imageE.ScaleBy(scale);
                imageE.SetLocation((PDFjet.NET.A4.PORTRAIT[0] / 2) - EastPicture.Width * scale / 2, 0f);
                float[] pos = imageE.DrawOn(pageE);
                PDFjet.NET.Table t = TableOfResultsInPDFForViewFromStartRow(pdf, ViewType.East, 0);
                t.SetLocation(px, pos[1]);
                t.DrawOn(pageE);
                int t2Row = 0;
                int rowCount = NumberOfRowForView(ViewType.East, ref t2Row);
                if (rowCount > 15)
                {
                    PDFjet.NET.Table t2 = TableOfResultsInPDFForViewFromStartRow(pdf, ViewType.East, t2Row);
                    t2.SetLocation(pageE.width - px - t2.GetWidth(), pos[1]);
                    t2.DrawOn(pageE);
                }
            }
            if (WestPicture != null)
            {
                pageW = new PDFjet.NET.Page(pdf, PDFjet.NET.A4.PORTRAIT);
                var ms = new MemoryStream();
                ColoredImageForView(ViewType.West).Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                ms.Position = 0;
                imageW = new PDFjet.NET.Image(pdf, ms, PDFjet.NET.ImageType.JPG);
                scale = (PDFjet.NET.A4.PORTRAIT[1] / 2) / WestPicture.Height;
                imageW.ScaleBy(scale);
                imageW.SetLocation((PDFjet.NET.A4.PORTRAIT[0] / 2) - WestPicture.Width * scale / 2, 0f);
                float[] pos = imageW.DrawOn(pageW);
                PDFjet.NET.Table t = TableOfResultsInPDFForViewFromStartRow(pdf, ViewType.West, 0);
                t.SetLocation(px, pos[1]);
                t.DrawOn(pageW);
                int t2Row = 0;
                int rowCount = NumberOfRowForView(ViewType.West, ref t2Row);
                if (rowCount > 15)
                {
                    PDFjet.NET.Table t2 = TableOfResultsInPDFForViewFromStartRow(pdf, ViewType.West, t2Row);
                    t2.SetLocation(pageW.width - px - t2.GetWidth(), pos[1]);
                    t2.DrawOn(pageW);
                }
            }

            // Close finishes writing the PDF into the stream. The using declaration then disposes
            // the stream when the method ends.
            pdf.Close();

        }


        /// <summary>
        /// Starts a fresh line list for view v: it clears the caller's existing list, calls
        /// EnableCalculateFromSelection with the current area, removal area and that old list, then
        /// replaces fll with an empty list in LineColor.
        /// </summary>
        private void initializeLine(ref MeasureObject foP,ref MeasureObject fo, ref MeasureArea fa, ref MeasureRemArea aR, ref MeasureLineList fll, ViewType v, bool isPolyLine)
        {
            if (fll != null)
            {
                // DeletteAll runs only when a list already exists.
                fll.DeletteAll();
            }
            // EnableCalculateFromSelection still receives the old, cleared list object, because
            // fll is replaced only on the next line.
            EnableCalculateFromSelection(fa, aR, fll);
            // Because fll is passed by ref, the caller's variable now holds the new list tagged
            // with view v.
            fll = new MeasureLineList(LineColor);
            fll.View = v;
        }
    }
}
