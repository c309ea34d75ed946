/*
 * Records finished area and distance measurements on the building parts and in the results grid,
 * and keeps the part grid, the results grid and the menus in step with that data.
 * showResultDrawing opens a ResultForm dialog after a measurement; on OK, addResult stores the
 * shapes in PartList, adds one grid row per result, and selects the newest row through
 * showMeasurementResult. Each results-grid row stores, in hidden columns, the part index, the
 * result kind (6 for area, 7 for distance), the result ID and the view name, which the click
 * handlers parse back to find the shape. selectedPartIndex and selectedMeasureIndex are shared
 * selection state, with -2 meaning nothing is selected. The remaining methods clear image and
 * measurement data, write totals into Measurements, and switch menu items between the drawing and
 * photo modes.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Resources;
using System.Security.Permissions;
using PdfiumViewer;
using SoftwareLocker;

namespace TORDAFEN
{
    public partial class StandardForm : Form
    {
        #region event method

        /// <summary>
        /// Shows the result dialog for one finished measurement and, if it is confirmed with OK,
        /// commits it through addResult. The ref shapes are passed on so that addResult can
        /// register them and clear the caller's variables. The menus are reset and the dialog's log
        /// lines are written whether the dialog was confirmed or cancelled.
        /// </summary>
        private void showResultDrawing(Double measuredValue, Int32 FunctionInt, bool ExistsWarning,
                                       ref MeasureObject fo, ref MeasureArea fa, ref MeasureRemArea aR, ref MeasureLineList fll, ref PictureRegions r, ViewType v)
        {
            // Row index handed to the dialog's area combo box; it stays -1 when no cell of the
            // part grid is selected.
            int tmpIndex = -1;

            // すでに何か部材が選択されていたら解除する
            if (partsColorDataGridView1.SelectedCells.Count > 0)
            {
                if (partsColorDataGridView1.CurrentCell != null)
                {
                    tmpIndex = partsColorDataGridView1.CurrentCell.RowIndex;
                }
                else
                {
                    // A selection without a current cell falls back to the first row, so the
                    // deselect below still has a valid index.
                    tmpIndex = 0;
                }

                partsColorDataGridView1.Rows[tmpIndex].Selected = false;
            }

            // Tells the dialog whether exclusion shapes were drawn for this measurement, which is
            // true only when aR exists and holds at least one shape.
            Boolean isRContinue = false;
            if (aR != null) {
                if (aR.AreaList.Count > 0) {
                    isRContinue = true;
                }
            }
            ResultForm resultForm = new ResultForm(measuredValue, FunctionInt, ExistsWarning, isRContinue);
            // 部材リスト情報を部材データに表示
            createPartInfoData(resultForm.partDataList);
            resultForm.createAreaComboBox(tmpIndex);
            // The dialog may add parts, so the unsaved-parts flag goes in and comes back only when
            // the dialog returns OK.
            resultForm.isPartListNeedSave = NeedSaveInitialPart;
            if (resultForm.ShowDialog() == DialogResult.OK)
            {
                addResult(resultForm, FunctionInt, ref fo, ref fa, ref aR, ref fll, ref r, v);
                NeedSaveInitialPart = resultForm.isPartListNeedSave;
            }
            resetMenuAfterMeasure();

            foreach (string str in resultForm.writeLogList)
            {
                writeLog(str);
            }
        }

        /// <summary>
        /// Registers the confirmed measurement on the part chosen in the dialog, gives each stored
        /// shape an ID from that part's issueResultID, and adds a results-grid row for each result.
        /// Kind 6 stores one area and its exclusion set; kind 7 stores each line in fll as its own
        /// distance. When the dialog asks for it, each exclusion shape is also stored on a second
        /// part, either as a closed-perimeter length or as an area. The newest row is then selected
        /// and shown.
        /// </summary>
        private void addResult(ResultForm RForm, Int32 FunctionInt, ref MeasureObject fo, ref MeasureArea fa, ref MeasureRemArea aR, ref MeasureLineList fll, ref PictureRegions r, ViewType v)
        {
            Int32 fNum = 0, i = 0;
            //部材リスト情報をまとめて更新
            updatePartListWithPartList(RForm.partDataList);

            // Unit text appended to the value column: square metres for areas, metres for
            // distances.
            String strUnitName = "";
            // Filled only when exclusions are stored; slot i holds the measured value of exclusion
            // shape i and is read again by the row-adding loop further down.
            Double[] removedValues = null;
            Int32[] idList = null;
            String roofStr = "";
            // The same ID is set on the shape and on its grid row, so findResultIndex can later
            // map a clicked row back to the shape.
            int resultID = -1; //結果の保存時に使用する一意な値
            if (FunctionInt == 6)
            {//面積
                fa.AreaColor = RForm.areaColor;//入力した面積の色を指定
                fa.AreaName = RForm.areaName;
                // The area and its exclusion set share one ID and are added to the two lists
                // together, so they stay at the same index; showMeasurementResult and
                // setMeasureResult rely on that pairing.
                resultID = PartList[RForm.selectedPartIndex].issueResultID();
                fa.ID = resultID;
                aR.ID = resultID;
                PartList[RForm.selectedPartIndex].targetAreaList.Add(fa);//選択された部材に面積を登録
                PartList[RForm.selectedPartIndex].removeAreaList.Add(aR);//選択された部材に除外面積を登録

                //除外長さ又は除外面積を設定したら
                if (RForm.showRemovedArea) {
                    // Colour of the receiving part, taken from the dialog's copy of the part list.
                    Color col = RForm.partDataList[RForm.removedAreaPartIndex].partColor;
                    idList = new int[aR.AreaList.Count];
                    removedValues = new double[aR.AreaList.Count];
                    for (i = 0; i < aR.AreaList.Count; i++) {
                        idList[i] = PartList[RForm.removedAreaPartIndex].issueResultID();
                        //除外する長さを登録する時
                        if (RForm.removedLengthOrArea == 0) {
                            MeasurePolyLine line = new MeasurePolyLine(LineColor);
                            // A copy of the exclusion polygon is turned into a closed line by
                            // appending its first point again. Its length is then the perimeter,
                            // e.g. a 2 m by 1 m rectangle gives 6 m.
                            line.Points = new List<Point>(aR.AreaList[i].Points);
                            line.AddPoint(line.Points[0].X, line.Points[0].Y);
                            line.View = v;
                            line.PitchOfRoof = fa.PitchOfRoof;
                            line.RoofAngle = fa.RoofAngle;
                            // Drawings are measured on the flat image; photos first have their
                            // points mapped into the perspective-corrected picture with the
                            // current transform, and then the distance is computed there.
                            if (CurrentMenuType == MenuType.Drawing) {
                                line.CalculateDistanceWoPerspectiveCorrection(fo);
                            } else if (CurrentMenuType == MenuType.Photo) {
                                line.TransformPoints(TMatrix_OrigToPersp, MinX_PerspPicture, MinY_PerspPicture, IsBigPersp, TMatrix_BigToSmallPersp);
                                line.CalculateDistance(fo, TMatrix_OrigToPersp, MinX_PerspPicture, MinY_PerspPicture);
                            }
                            removedValues[i] = line.GetLastDistance();
                            line.View = v;
                            line.LineColor = col;
                            // Names follow the dialog name plus "_D" and the loop index, for
                            // example "Eaves" gives "Eaves_D0", "Eaves_D1".
                            line.LineName = RForm.removedAreaName + "_D" + i.ToString("D");
                            line.ID = idList[i];
                            PartList[RForm.removedAreaPartIndex].distanceList.Add(line);
                            line = null;
                        } else {
                            //除外する面積を登録する時
                            if (aR.AreaList[i].GetType() == typeof(MeasureAreaPolygon)) {
                                MeasureAreaPolygon mArea = new MeasureAreaPolygon((MeasureAreaPolygon)aR.AreaList[i]);
                                removedValues[i] = mArea.AreaValue;
                                // The copy is set visible and given the current view so it draws
                                // with the receiving part.
                                mArea.isDisplay = true;
                                mArea.View = v;
                                mArea.AreaColor = col;
                                mArea.AreaName = RForm.removedAreaName + "_A" + i.ToString("D");
                                mArea.ID = idList[i];
                                PartList[RForm.removedAreaPartIndex].targetAreaList.Add(mArea);
                                mArea = null;
                            } else {
                                MeasureAreaRectangle mArea = new MeasureAreaRectangle((MeasureAreaRectangle)aR.AreaList[i]);
                                removedValues[i] = mArea.AreaValue;
                                mArea.isDisplay = true;
                                mArea.View = v;
                                mArea.AreaColor = col;
                                mArea.AreaName = RForm.removedAreaName + "_A" + i.ToString("D");
                                mArea.ID = idList[i];
                                PartList[RForm.removedAreaPartIndex].targetAreaList.Add(mArea);
                                mArea = null;
                            }
                            //面積に除外面積を追加しておく
                            MeasureRemArea removeArea = new MeasureRemArea();
                            removeArea.isDisplay = true;
                            removeArea.View = v;
                            removeArea.ID = idList[i];
                            PartList[RForm.removedAreaPartIndex].removeAreaList.Add(removeArea);
                            removeArea = null;
                        }
                    }
                }
                // Area result: one grid row holding the dialog's measured value in square metres.
                strUnitName = " ㎡ ";
                //データグリッドの行数保存
                fNum = resultDataGridView.Rows.Count;
                //選択したデータグリッドの末端に要素を追加
                resultDataGridView.Rows.Add(new Object[] { RForm.areaName });
                // Column 1 is the value formatted with "F" (two decimals by default, for example
                // 12.5 becomes "12.50") plus the unit.
                resultDataGridView.Rows[fNum].Cells[1].Value = RForm.measuredValue.ToString("F") + strUnitName;
                // Column 2 is a colour swatch; the selection colours are set too, so the row keeps
                // the area colour while it is selected.
                resultDataGridView.Rows[fNum].Cells[2].Style.BackColor = RForm.areaColor;
                resultDataGridView.Rows[fNum].Cells[0].Style.SelectionBackColor = RForm.areaColor;
                resultDataGridView.Rows[fNum].Cells[1].Style.SelectionBackColor = RForm.areaColor;
                resultDataGridView.Rows[fNum].Cells[2].Style.SelectionBackColor = RForm.areaColor;
                // Columns 3 to 6 hold the part ID, result kind, result ID and view as strings; the
                // click handlers and showMeasurementResult parse them back, and column 3 is used
                // as an index into PartList.
                resultDataGridView.Rows[fNum].Cells[3].Value = PartList[RForm.selectedPartIndex].partID.ToString();
                resultDataGridView.Rows[fNum].Cells[4].Value = FunctionInt.ToString();
                resultDataGridView.Rows[fNum].Cells[5].Value = resultID.ToString();
                resultDataGridView.Rows[fNum].Cells[6].Value = fo.View.ToString();
                // The tooltip shows the part name, followed by the roof pitch of the part's most
                // recently added area when that pitch text is not empty.
                if (PartList[RForm.selectedPartIndex].targetAreaList.Count > 0) {
                    if (PartList[RForm.selectedPartIndex].targetAreaList[PartList[RForm.selectedPartIndex].targetAreaList.Count - 1].PitchOfRoof.Length > 0) {
                        roofStr = " :" + PartList[RForm.selectedPartIndex].targetAreaList[PartList[RForm.selectedPartIndex].targetAreaList.Count - 1].PitchOfRoof;
                    }
                }
                resultDataGridView.Rows[fNum].Cells[0].ToolTipText = PartList[RForm.selectedPartIndex].partName + roofStr;
                resultDataGridView.Rows[fNum].Cells[1].ToolTipText = PartList[RForm.selectedPartIndex].partName + roofStr;
            } else if (FunctionInt == 7) {
                //距離
                strUnitName = " m ";
                // Distance result: each line in fll becomes its own stored distance and its own
                // grid row, named with "_D" and its position in the list.
                for (i = 0; i < fll.FigureList.Count; i++) {
                    fll.FigureList[i].LineColor = RForm.areaColor; //入力した面積の色を指定
                    fll.FigureList[i].LineName = RForm.areaName + "_D" + i.ToString("D"); //入力した名称を指定
                    resultID = PartList[RForm.selectedPartIndex].issueResultID();
                    fll.FigureList[i].ID = resultID;
                    PartList[RForm.selectedPartIndex].distanceList.Add(fll.FigureList[i]);//選択された部材に距離を登録
                    fNum = resultDataGridView.Rows.Count;
                    resultDataGridView.Rows.Add(new Object[] { RForm.areaName + "_D" + i.ToString("D") });
                    // The value shown is the line's last computed distance, in metres.
                    resultDataGridView.Rows[fNum].Cells[1].Value = fll.FigureList[i].GetLastDistance().ToString("F") + strUnitName;
                    resultDataGridView.Rows[fNum].Cells[2].Style.BackColor = RForm.areaColor;
                    resultDataGridView.Rows[fNum].Cells[0].Style.SelectionBackColor = RForm.areaColor;
                    resultDataGridView.Rows[fNum].Cells[1].Style.SelectionBackColor = RForm.areaColor;
                    resultDataGridView.Rows[fNum].Cells[2].Style.SelectionBackColor = RForm.areaColor;
                    resultDataGridView.Rows[fNum].Cells[3].Value = PartList[RForm.selectedPartIndex].partID.ToString();
                    resultDataGridView.Rows[fNum].Cells[4].Value = FunctionInt.ToString();
                    resultDataGridView.Rows[fNum].Cells[5].Value = resultID.ToString();
                    resultDataGridView.Rows[fNum].Cells[6].Value = fo.View.ToString();
                    // The tooltip uses the pitch of the part's latest area, not the pitch of the
                    // line; roofStr keeps its value from earlier iterations when the part has no
                    // area or the pitch text is empty.
                    if (PartList[RForm.selectedPartIndex].targetAreaList.Count > 0) {
                        if (PartList[RForm.selectedPartIndex].targetAreaList[PartList[RForm.selectedPartIndex].targetAreaList.Count - 1].PitchOfRoof.Length > 0) {
                            roofStr = " :" + PartList[RForm.selectedPartIndex].targetAreaList[PartList[RForm.selectedPartIndex].targetAreaList.Count - 1].PitchOfRoof;
                        }
                    }
                    resultDataGridView.Rows[fNum].Cells[0].ToolTipText = PartList[RForm.selectedPartIndex].partName + roofStr;
                    resultDataGridView.Rows[fNum].Cells[1].ToolTipText = PartList[RForm.selectedPartIndex].partName + roofStr;
                }
            }

            // Adds grid rows for the exclusion results registered above. It uses removedValues and idList in
            // the same order, so row i matches the shape i stored in PartList.
            if (RForm.showRemovedArea) {
                //除外長さ又は除外面積を登録する
                Color col = RForm.partDataList[RForm.removedAreaPartIndex].partColor;
                // Kind written to column 4 of each exclusion row: 7 when exclusions were stored as
                // lengths, 6 when stored as areas, which matches the list showMeasurementResult
                // will search.
                int resultKind = -1;
                fNum = 0;
                for (i = 0; i < aR.AreaList.Count; i++) {
                    fNum = resultDataGridView.Rows.Count;
                    //除外する長さを登録する時
                    if (RForm.removedLengthOrArea == 0) {
                        strUnitName = " m ";
                        resultDataGridView.Rows.Add(new Object[] { RForm.removedAreaName + "_D" + i.ToString("D") });
                        resultKind = 7;
                    } else {
                        //除外する面積を登録する時
                        strUnitName = " ㎡ ";
                        resultDataGridView.Rows.Add(new Object[] { RForm.removedAreaName + "_A" + i.ToString("D") });
                        resultKind = 6;
                    }
                    // removedValues[i] was filled in the area branch above; this loop runs only
                    // when showRemovedArea is set, which is the same condition that filled it.
                    resultDataGridView.Rows[fNum].Cells[1].Value = removedValues[i].ToString("F") + strUnitName;
                    resultDataGridView.Rows[fNum].Cells[2].Style.BackColor = col;
                    resultDataGridView.Rows[fNum].Cells[0].Style.SelectionBackColor = col;
                    resultDataGridView.Rows[fNum].Cells[1].Style.SelectionBackColor = col;
                    resultDataGridView.Rows[fNum].Cells[2].Style.SelectionBackColor = col;
                    resultDataGridView.Rows[fNum].Cells[3].Value = PartList[RForm.removedAreaPartIndex].partID.ToString();
                    resultDataGridView.Rows[fNum].Cells[4].Value = resultKind.ToString();
                    resultDataGridView.Rows[fNum].Cells[5].Value = idList[i].ToString();
                    // Exclusion rows record the view passed in, while main result rows record
                    // fo.View.
                    resultDataGridView.Rows[fNum].Cells[6].Value = v.ToString();
                    if (PartList[RForm.removedAreaPartIndex].targetAreaList.Count > 0) {
                        int tmpIndex = PartList[RForm.removedAreaPartIndex].targetAreaList.Count - 1;
                        if (PartList[RForm.removedAreaPartIndex].targetAreaList[tmpIndex].PitchOfRoof.Length > 0) {
                            roofStr = " :" + PartList[RForm.removedAreaPartIndex].targetAreaList[tmpIndex].PitchOfRoof;
                        }
                    }
                    resultDataGridView.Rows[fNum].Cells[0].ToolTipText = PartList[RForm.removedAreaPartIndex].partName + roofStr;
                    resultDataGridView.Rows[fNum].Cells[1].ToolTipText = PartList[RForm.removedAreaPartIndex].partName + roofStr;
                }
            }

            // The shapes now belong to PartList; clearing the caller's ref variables makes the
            // next measurement start with new objects instead of adding to these.
            if (FunctionInt == 6) {
                fa = null;
                aR = null;
            } else if (FunctionInt == 7) {
                fll = null;
            }

            // Selection is moved to the part chosen in the dialog: the old part row is deselected
            // first and selectedPartIndex is set to -2 in between.
            resultDataGridView.ClearSelection();
            //パーツの選択状態を解除
            if (partsColorDataGridView1.Rows.Count > 0 && selectedPartIndex > -1) {
                partsColorDataGridView1.Rows[selectedPartIndex].Selected = false;
                selectedPartIndex = -2;
            }

            //パーツの選択状態を変更
            if (partsColorDataGridView1.Rows.Count > 0 && RForm.selectedPartIndex > -1) {
                partsColorDataGridView1.Rows[RForm.selectedPartIndex].Selected = true;
                selectedPartIndex = RForm.selectedPartIndex;
            }

            // fNum ends as the index of the last row this call added, so the newest result, or the
            // last exclusion row when there are exclusions, becomes selected and is drawn.
            resultDataGridView.Rows[fNum].Selected = true;
            selectedMeasureIndex = fNum;
            showMeasurementResult(selectedMeasureIndex, true);

            // Marks the results as changed so they are treated as unsaved.
            NeedSaveResults = true;
        }

        /// <summary>
        /// Disables the measurement commands for the kind just finished, using the FunctionInt
        /// field rather than the parameter of the same name, and repaints the zoom picture box.
        /// </summary>
        private void resetMenuAfterMeasure() {
            if (FunctionInt == 6) {
                calculateAreaToolStripMenuItem.Enabled = false;
                calculateRoofAreaToolStripMenuItem.Enabled = false;
                calculateRoofAreaToolStripButton.Enabled = false;
                calculateAreaToolStripButton.Enabled = false;
                selectRemovingAreaToolStripMenuItem.Enabled = false;
                selectRemovingAreaToolStripButton.Enabled = false;

            } else if (FunctionInt == 7) {
                calculateDistanceToolStripMenuItem.Enabled = false;
                calculateDistanceToolStripButton.Enabled = false;
                calculateRoofDistanceToolStripMenuItem.Enabled = false;
                calculateRoofDistanceToolStripButton.Enabled = false;
            }
            pictureBoxZoom.Invalidate();
        }

        // 部材リストのセルがクリックされた
        private void partsColorDataGridView1_CellClick(Object sender, DataGridViewCellEventArgs e)
        {
            writeLog(" --partsColorDataGridView1_CellClick");
            try
            {
                // Header clicks give row index -1 and are ignored, though the finally block still
                // runs.
                if (e.RowIndex < 0)
                {
                    return;
                }

                if (partsColorDataGridView1.CurrentRow.Index == selectedPartIndex)
                {
                    partsColorDataGridView1.ClearSelection();

                    selectedPartIndex = -2;
                }
                else
                {
                    
                    selectedPartIndex = partsColorDataGridView1.CurrentRow.Index;                    
                }
            }
            finally
            {
                // Focus goes back to the picture box except for clicks in column 0, the display
                // checkbox, so the checkbox edit is not interrupted.
                if (partsColorDataGridView1.CurrentCell.ColumnIndex != 0)
                {
                    pictureBoxZoom.Focus();
                }
            }

            writeLog(" --partsColorDataGridView1_CellClick end");
        }

        // 分類された測定結果を表示
        private void showMeasurementResult(int index, bool status)
        {
            // Column 3 is parsed as an index into PartList, column 5 as the result ID searched for
            // by findResultIndex.
            int pIndex = int.Parse((String)resultDataGridView.Rows[index].Cells[3].Value);
            int resultKind = int.Parse((String)resultDataGridView.Rows[index].Cells[4].Value);
            int rIndex = int.Parse((String)resultDataGridView.Rows[index].Cells[5].Value);
            string cViewType = (String)resultDataGridView.Rows[index].Cells[6].Value;
            // The view name is parsed ignoring case; cType is not used further in this method.
            ViewType cType = (ViewType)Enum.Parse(typeof(ViewType), cViewType, true);
            int arrIndex = -1;

            if (!PartList[pIndex].isDisplay)
            {
                PartList[pIndex].isDisplay = true;
            }

            // Kind 6 looks in the area lists and toggles the area and its paired exclusion set at
            // the same index; every other kind is treated as a distance.
            if (resultKind == 6)
            {
                arrIndex = PartList[pIndex].findResultIndex(rIndex, (int)MeasureType.Area);
                PartList[pIndex].targetAreaList[arrIndex].isDisplay = status;
                PartList[pIndex].removeAreaList[arrIndex].isDisplay = status;
            }
            else
            {
                arrIndex = PartList[pIndex].findResultIndex(rIndex, (int)MeasureType.Distance);
                PartList[pIndex].distanceList[arrIndex].isDisplay = status;
            }

            // Rebuilt here because making a part visible and changing selections happen together
            // with using the change-part combo box.
            updateChangePartComboBox();
        }

        //パーツコンボボックスの更新
        private void updateChangePartComboBox()
        {
            List<NameValuePair> nvList = new List<NameValuePair>();
            int index = 0;

            foreach (BuildingPartObject bp in PartList)
            {
                if (bp.partUsed == 1)
                {
                    nvList.Add( new NameValuePair( bp.partName, index) );
                }
                index++;
            }
            changePartComboBox1.DisplayMember = "name";
            changePartComboBox1.ValueMember = "value";
            changePartComboBox1.DataSource = nvList;
        }

        /// <summary>
        /// Toggles the selected result. Clicking the selected row hides its shape, clears both
        /// selections to -2 and disables the result buttons. Clicking another row hides the
        /// previous shape, selects the row's part, switches to the row's view, enables the result
        /// buttons and shows the new shape.
        /// </summary>
        private void resultDataGridView_CellClick(Object sender, DataGridViewCellEventArgs e)
        {
            writeLog(" --resultDataGridView_CellClick");
            try
            {
                if (e.RowIndex < 0)
                {
                    return;
                }

                if (resultDataGridView.CurrentRow.Index == selectedMeasureIndex)
                {
                    if (selectedPartIndex > -1 && selectedPartIndex < partsColorDataGridView1.Rows.Count)
                    {
                        partsColorDataGridView1.Rows[selectedPartIndex].Selected = false;
                    }

                    selectedPartIndex = -2;                    
                    showMeasurementResult(selectedMeasureIndex, false);
                    resultDataGridView.ClearSelection();
                    selectedMeasureIndex = -2;

                    setTabButtonMenuEnabled(false);
                    pictureBoxZoom.Invalidate();
                    writeLog(" --resultDataGridView_CellClick clear end");
                    return;
                }
                else
                {
                    // The previously selected result is hidden first, so only one selected shape
                    // is drawn at a time.
                    if (selectedMeasureIndex > -1)
                    {
                        showMeasurementResult(selectedMeasureIndex, false);
                    }

                    selectedMeasureIndex = resultDataGridView.CurrentRow.Index;

                    if (selectedPartIndex > -1)
                    {
                        partsColorDataGridView1.Rows[selectedPartIndex].Selected = false;
                    }

                    // Column 3 is read as the part row index, so the part grid and PartList must
                    // have the same order.
                    selectedPartIndex = int.Parse(resultDataGridView.Rows[selectedMeasureIndex].Cells[3].Value.ToString());

                    partsColorDataGridView1.Rows[selectedPartIndex].Selected = true;
                    // Column 0 of the part grid holds a Boolean display flag; if it is checked it
                    // is cleared here.
                    if ((Boolean)partsColorDataGridView1.Rows[selectedPartIndex].Cells[0].Value)
                    {
                        partsColorDataGridView1.Rows[selectedPartIndex].Cells[0].Value = false;
                    }

                    string viewStr = (String)resultDataGridView.Rows[selectedMeasureIndex].Cells[6].Value;
                    ViewType viewType = (ViewType)Enum.Parse(typeof(ViewType), viewStr, true);
                    // The view buttons are triggered only when the result was recorded in a
                    // different view; All has no button, so the view stays unchanged.
                    if (CurrentViewType != viewType)
                    {
                        switch (viewType)
                        {
                            case ViewType.All:
                                break;
                            case ViewType.None:
                                toolStripButtonF_Click(sender, e);
                                break;
                            case ViewType.North:
                                toolStripButtonN_Click(sender, e);
                                break;
                            case ViewType.South:
                                toolStripButtonS_Click(sender, e);
                                break;
                            case ViewType.East:
                                toolStripButtonE_Click(sender, e);
                                break;
                            case ViewType.West:
                                toolStripButtonW_Click(sender, e);
                                break;
                        }
                    }


                    setTabButtonMenuEnabled(true);
                    showMeasurementResult(selectedMeasureIndex, true);

                    updateChangePartComboBox();

                    pictureBoxZoom.Invalidate();
                }
            }
            catch (IndexOutOfRangeException ex)
            {
                MessageBox.Show(rm.GetString("String140", CultureClass.culture));
                writeLog(ex.Message);
                writeLog(ex.StackTrace);
            }
            catch (ArgumentOutOfRangeException ex)
            {
                MessageBox.Show(rm.GetString("String140", CultureClass.culture));
                writeLog(ex.Message);
                writeLog(ex.StackTrace);
            }
            finally
            {
                pictureBoxZoom.Focus();
            }
            writeLog(" --resultDataGridView_CellClick select end");
        }

        /// <summary>
        /// Appends a new part with zero totals and partUsed 1, so it appears in the change-part
        /// combo box; the part list is marked as needing to be saved.
        /// </summary>
        private void addBuildingPart(Color colData, String partName, int partID)
        {
            BuildingPartObject partObj = new BuildingPartObject();

            partObj.partColor = colData;
            partObj.partName = partName;
            partObj.partID = partID;
            partObj.partUsed = 1;
            partObj.totalAreaValue = 0.0;
            partObj.totalDistance = 0.0;

            PartList.Add(partObj);
            NeedSaveInitialPart = true;
        }

        /// <summary>
        /// Commits a cell edit as soon as it becomes dirty, so changing the display checkbox raises
        /// CellValueChanged at once instead of when the cell is left.
        /// </summary>
        private void partsColorDataGridView1_CurrentCellDirtyStateChanged(System.Object sender, System.EventArgs e)
        {
            if (partsColorDataGridView1.IsCurrentCellInEditMode)
            {
                partsColorDataGridView1.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        // 表示チェックボックス値変更
        private void partsColorDataGridView1_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (e.RowIndex < 0)
                {
                    return;
                }
                else if (e.ColumnIndex != 0)
                {
                    return;
                }
                else if (partsColorDataGridView1.CurrentRow == null )
                {
                    return;
                }

                int selIndex = -1;
                // The part is found from CurrentRow, not from e.RowIndex, and that index is used
                // for both PartList and the grid.
                selIndex = partsColorDataGridView1.CurrentRow.Index;

                PartList[selIndex].setDisplayStatus((Boolean)partsColorDataGridView1.Rows[selIndex].Cells[0].Value, CurrentViewType);

                pictureBoxZoom.Invalidate();
            }
            finally
            {
                pictureBoxZoom.Focus();
            }
        } //partsColorDataGridView1_CellValueChanged

        //計測結果の保存
        private void setMeasureResult()
        {
            //距離リストから距離値だけ取り出す。
            List<Double> distanceValueList = new List<Double>();
            //足場測定器:solutionのために、以下の通りstaticメンバでmeasurementsを作成・取得した形に変更
            Measurements.AddMeasureResult(Path.GetFileName(PictureFileName));
            
            foreach (BuildingPartObject partObject in PartList)
            {
                // calcTotal runs first so totalAreaValue and totalDistance are current before they
                // are written.
                partObject.calcTotal();
                MeasureResultClass result = Measurements.GetLast();

                if (partObject.targetAreaList.Count > 0)
                {
                    // Each part first gets a total row, named with the part name and a localized
                    // suffix, and then one row per area.
                    result.AddAreaResult(partObject.partName + rm.GetString("String112", CultureClass.culture), partObject.totalAreaValue);
                    for (int j = 0; j < partObject.targetAreaList.Count; j++)
                    {
                        // Each area is written net of its paired exclusion set at the same index;
                        // for example, a 20 ㎡ area with 3 ㎡ of exclusions is written as 17 ㎡.
                        result.AddAreaResult(partObject.targetAreaList[j].AreaName, partObject.targetAreaList[j].AreaValue - partObject.removeAreaList[j].TotalAreaValue);
                    }
                }
                if (partObject.distanceList.Count > 0)
                {
                    //部材の距離リスト作成
                    distanceValueList.Add(partObject.totalDistance);
                    result.AddDistanceResult(partObject.partName + rm.GetString("String112", CultureClass.culture), distanceValueList);
                    distanceValueList.Clear();

                    //距離線の距離リスト作成
                    foreach (MeasureLine MLine in partObject.distanceList) {
                        // Each line is written under its own name with its whole DistanceList.
                        result.AddDistanceResult(MLine.LineName, MLine.DistanceList);
                    }
                }
            } //foreach (BuildingPartObject partObject in PartList)
        }

        /// <summary>
        /// Enables both save menu items once part data is open.
        /// </summary>
        private void openPartData_MenuOptionsStatus()
        {
            saveResultsToolStripMenuItem.Enabled = true;
            saveDetailToolStripMenuItem.Enabled = true;
        }

        /// <summary>
        /// Clears the single-image mode: stops any running function, hides and disposes the
        /// perspective picture, empties the region and measurement containers and disposes the
        /// image. FObject is set to null, while the area, exclusion and line containers are only
        /// emptied and stay in place. The menu item and button for the single image are then
        /// disabled.
        /// </summary>
        private void clearCurrentDataForSingleImage()
        {
            FunctionInt = FUNCTION_NOTHING;

            if (panelPerspective.Visible) {
                HidePerspectivePictureBox();
            }
            if(PerspPicture != null) {
                PerspPicture.Dispose();
                PerspPicture = null;
            }
            //パーツも削除
            if (PRegions != null)
            {
                PRegions.DeleteAll();
            }
            if (FObject != null)
            {
                FObject.DeletteAll();
                FObject = null;
            }
            if (FArea != null)
            {
                FArea.DeletteAll();
            }
            if (FAreaRem != null)
            {
                FAreaRem.DeletteAll();
            }
            if (FLineList != null)
            {
                FLineList.DeletteAll();
            }

            if (SinglePicture != null)
            {
                SinglePicture.Dispose();
                SinglePicture = null;
            }
            showSingleImageToolStripMenuItem.Enabled = false;
            toolStripButtonF.Enabled = false;
        }

        /// <summary>
        /// Clears the four-elevation mode in the same way: for each of north, south, east and west,
        /// it empties that view's object, area, exclusion and line containers, disposes its image
        /// and disables its menu item and toolbar button. The containers are only emptied and stay
        /// in place. The combined picture is disposed last.
        /// </summary>
        private void clearCurrentDataFor4Views()
        {

            FunctionInt = FUNCTION_NOTHING;

            if (panelPerspective.Visible) {
                HidePerspectivePictureBox();
            }
            if (PerspPicture != null) {
                PerspPicture.Dispose();
                PerspPicture = null;
            }
            //パーツも削除
            if (PRegions != null)
            {
                PRegions.DeleteAll();
            }
            if (FObjectN != null)
            {
                FObjectN.DeletteAll();
            }
            if (FAreaN != null)
            {
                FAreaN.DeletteAll();
            }
            if (FAreaRemN != null)
            {
                FAreaRemN.DeletteAll();
            }
            if (FLineListN != null)
            {
                FLineListN.DeletteAll();
            }
            if (NorthPicture != null)
            {
                NorthPicture.Dispose();
                NorthPicture = null;
            }
            northElevationToolStripMenuItem.Enabled = false;
            toolStripButtonN.Enabled = false;

            if (FObjectS != null)
            {
                FObjectS.DeletteAll();
            }
            if (FAreaS != null)
            {
                FAreaS.DeletteAll();
            }
            if (FAreaRemS != null)
            {
                FAreaRemS.DeletteAll();
            }
            if (FLineListS != null)
            {
                FLineListS.DeletteAll();
            }
            if (SouthPicture != null)
            {
                SouthPicture.Dispose();
                SouthPicture = null;
            }
            southElevationToolStripMenuItem.Enabled = false;
            toolStripButtonS.Enabled = false;

            if (FObjectE != null)
            {
                FObjectE.DeletteAll();
            }
            if (FAreaE != null)
            {
                FAreaE.DeletteAll();
            }
            if (FAreaRemE != null)
            {
                FAreaRemE.DeletteAll();
            }
            if (FLineListE != null)
            {
                FLineListE.DeletteAll();
            }
            if (EastPicture != null)
            {
                EastPicture.Dispose();
                EastPicture = null;
            }
            eastElevationToolStripMenuItem.Enabled = false;
            toolStripButtonE.Enabled = false;

            if (FObjectW != null)
            {
                FObjectW.DeletteAll();
            }
            if (FAreaW != null)
            {
                FAreaW.DeletteAll();
            }
            if (FAreaRemW != null)
            {
                FAreaRemW.DeletteAll();
            }
            if (FLineListW != null)
            {
                FLineListW.DeletteAll();
            }
            if (WestPicture != null)
            {
                WestPicture.Dispose();
                WestPicture = null;
            }
            westElevationToolStripMenuItem.Enabled = false;
            toolStripButtonW.Enabled = false;

            if (AllPicture != null)
            {
                AllPicture.Dispose();
                AllPicture = null;
            }
        }

        /// <summary>
        /// Shows or hides the perspective view item and the perspective save item together.
        /// </summary>
        private void setPerspectiveMenuVisible(bool visible)
        {
            showPerspectiveToolStripMenuItem.Visible = visible;
            savePerspToolStripMenuItem.Visible = visible;
        }

        /// <summary>
        /// Enables or disables every command that starts an area, exclusion or distance selection.
        /// </summary>
        private void setAreaMenuEnable(bool enabled)
        {
            selectMeasuringAreaToolStripMenuItem.Enabled = enabled;
            selectMeasuringAreaToolStripButton.Enabled = enabled;
            selectRemovingAreaToolStripButton.Enabled = enabled;
            selectRemovingAreaToolStripMenuItem.Enabled = enabled;
            selectDistanceToolStripMenuItem.Enabled = enabled;
            selectDistanceWithPolygonToolStripMenuItem.Enabled = enabled;
            selectDistanceWithLinesToolStripMenuItem.Enabled = enabled;
            selectDistanceToolStripMenuButton.Enabled = enabled;
        }

        /// <summary>
        /// Disables the save-results menu item and its toolbar button.
        /// </summary>
        private void setSaveResultMenuEnable()
        {
            saveKSXToolStripButton.Enabled = false;
            saveResultsToolStripMenuItem.Enabled = false;
        }

        /// <summary>
        /// Switches the toolbar and menus to drawing mode: the change button gets the drawing icon
        /// from the embedded resources, open labels are rebuilt from localized strings, base width
        /// and height are cleared, scale change is disabled, and perspective saving is hidden.
        /// </summary>
        private void setChangeMenuIconToDrawing()
        {
            // The resource name must match the embedded resource exactly, or no stream is returned
            // for the image.
            Stream myStream = Assem.GetManifestResourceStream("TORDAFEN.Resources.drawingIcon.gif");
            changeToolStripButton.BackColor = SystemColors.Control;
            changeToolStripButton.Image = Image.FromStream(myStream) as Bitmap;
            changeToolStripButton.Text = rm.GetString("String075", CultureClass.culture);

            openKSXToolStripButton.ToolTipText = rm.GetString("String080", CultureClass.culture);

            openNSEWPictureToolStripButton.Text = rm.GetString("String213", CultureClass.culture) + rm.GetString("String243", CultureClass.culture) + rm.GetString("String244", CultureClass.culture);
            openNSEWPictureToolStripButton.ToolTipText = rm.GetString("String213", CultureClass.culture) + rm.GetString("String243", CultureClass.culture) + rm.GetString("String244", CultureClass.culture);
            openNSEWPictureToolStripMenuItem.Text = rm.GetString("String213", CultureClass.culture) + rm.GetString("String245", CultureClass.culture) + rm.GetString("String243", CultureClass.culture) + "...";

            openPictureFToolStripMenuItem.Text = rm.GetString("String214", CultureClass.culture);
            openPictureFToolStripButton.ToolTipText = rm.GetString("String210", CultureClass.culture) + "(" + rm.GetString("String243", CultureClass.culture) + ")" + rm.GetString("String241", CultureClass.culture);

            saveDetailToolStripMenuItem.Visible = true;

            //計測結果読込・保存ボタン
            saveDetailToolStripMenuItem.Text = rm.GetString("String123", CultureClass.culture);
            showResultsToolStripButton.Visible = false;

            //ベース寸法:横・高さ　テキストボックス初期化
            textBoxBaseH.Text = "";
            textBoxBaseW.Text = "";
            scaleChange.Enabled = false;

            //パース画像読込不可
            savePerspToolStripMenuItem.Visible = false;
        }

        /// <summary>
        /// Switches the toolbar and menus to photo mode in the same way as the drawing version,
        /// with the photo icon and photo labels; perspective saving is shown instead of hidden.
        /// </summary>
        private void setChangeMenuIconToPhoto()
        {
            Stream myStream = Assem.GetManifestResourceStream("TORDAFEN.Resources.photoIcon.gif");
            changeToolStripButton.BackColor = SystemColors.Control;
            changeToolStripButton.Image = Image.FromStream(myStream) as Bitmap;
            changeToolStripButton.Text = rm.GetString("String039", CultureClass.culture);

            openKSXToolStripButton.ToolTipText = rm.GetString("String080", CultureClass.culture);

            openNSEWPictureToolStripButton.Text = rm.GetString("String213", CultureClass.culture) + rm.GetString("String242", CultureClass.culture) + rm.GetString("String244", CultureClass.culture);
            openNSEWPictureToolStripButton.ToolTipText = rm.GetString("String213", CultureClass.culture) + rm.GetString("String242", CultureClass.culture) + rm.GetString("String244", CultureClass.culture);
            openNSEWPictureToolStripMenuItem.Text = rm.GetString("String213", CultureClass.culture) + rm.GetString("String245", CultureClass.culture) + rm.GetString("String242", CultureClass.culture) + "...";

            openPictureFToolStripMenuItem.Text = rm.GetString("String248", CultureClass.culture);
            openPictureFToolStripButton.ToolTipText = rm.GetString("String210", CultureClass.culture) + "(" + rm.GetString("String242", CultureClass.culture) + ")" + rm.GetString("String241", CultureClass.culture);

            saveDetailToolStripMenuItem.Visible = true;
            showResultsToolStripButton.Visible = false;

            //ベース寸法:横・高さ　テキストボックス初期化
            textBoxBaseH.Text = "";
            textBoxBaseW.Text = "";
            scaleChange.Enabled = false;

            //パース画像読込可
            savePerspToolStripMenuItem.Visible = true;
        }

        /// <summary>
        /// Shows or hides the region-based exclusion and segmentation commands; the menu item uses
        /// Available, which also removes it from the menu layout, and segmentation is enabled
        /// together with its visibility.
        /// </summary>
        private void setRegionMenuVisible(bool visible)
        {
            selectRemovingAreaWithRegionToolStripMenuItem.Available = visible;
            selectRemovingAreaWithRegionToolStripButton.Visible = visible;
            toolsSegmentationToolStripMenuItem.Visible = visible;
            segmentationToolStripButton.Visible = visible;
            toolsSegmentationToolStripMenuItem.Enabled = visible;
        }

        /// <summary>
        /// Shows or hides part file open and save, image save, declaration, rotation and their
        /// separators as one group.
        /// </summary>
        private void setReadWritePartMenuVisible(bool visible)
        {
            openKSXToolStripMenuItem.Visible = visible;
            saveKSXToolStripMenuItem.Visible = visible;
            saveKSXToolStripButton.Visible = visible;
            saveImageToolStripMenuItem.Visible = visible;
            saveImageToolStripButton.Visible = visible;

            declarationToolStripMenuItem.Visible = visible;
            rotateToolStripMenuItem.Visible = visible;

            toolStripSeparator13.Visible = visible;
            toolStripSeparator11.Visible = visible;
            toolStripSeparator12.Visible = visible;
            rotateFreeToolStripButton.Visible = visible;
        }

        /// <summary>
        /// Shows or hides the roof area commands.
        /// </summary>
        private void setRoofMenuVisible(bool visible)
        {
            calculateRoofAreaToolStripButton.Visible = visible;
            calculateRoofAreaToolStripMenuItem.Visible = visible;
        }

        /// <summary>
        /// Shows or hides the open-results menu item.
        /// </summary>
        private void setReadResultMenuVisible(bool visible)
        {
            openResultsToolStripMenuItem.Visible = visible;
        }

        /// <summary>
        /// The toolbar buttons reuse the menu item handlers, so both paths run the same mode
        /// switch.
        /// </summary>
        private void changeDrawingToolStripButton_Click(System.Object sender, System.EventArgs e)
        {
            changeDrawingToolStripMenuItem_Click(sender, e);
        }

        private void changePhotoToolStripButton_Click(System.Object sender, System.EventArgs e)
        {
            changePhotoToolStripMenuItem_Click(sender, e);
        }

        /// <summary>
        /// Enables or disables the controls that act on a selected result: changing its part and
        /// deleting it.
        /// </summary>
        private void setTabButtonMenuEnabled(bool enabled)
        {
            //scaleTab
            changePartButton1.Enabled = enabled;
            changePartComboBox1.Enabled = enabled;
            changePartLabel.Enabled = enabled;
            deleteResultButton.Enabled = enabled;
            deleteResultLabel.Enabled = enabled;
        }

        #endregion
    }
}
