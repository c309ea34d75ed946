/*
 * Loads and saves the form's working data: a picture from a raster or PDF file, the annotated
 * picture as an image file, results as CSV, and a KSX project whose images are routed into a
 * single view or one of four elevation views. Part data from a file fills partsColorDataGridView1
 * with one row per part. UpdatePartList rebuilds both that grid and resultDataGridView from
 * PartList, writing part ID, kind code, measure ID and view as text into result cells 3 to 6. The
 * open-picture handler later parses those cells back to find the matching PartList entries.
 * Scrolling maps the scroll bar position back to the original image and rebuilds the zoom
 * transform.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace TORDAFEN;

public partial class StandardForm : Form
{
	/// <summary>
	/// Sizes both scroll bars to the zoomed picture and positions them so the visible window is
	/// centred on ZoomMiddlePoint. A Maximum is changed only when the zoomed picture is larger than
	/// pictureBoxZoom's client area on that axis; otherwise it keeps its earlier value. Value is
	/// clamped at zero only, so the caller must pass a middle point that keeps Value within
	/// Maximum, because a ScrollBar throws ArgumentOutOfRangeException outside its range.
	/// </summary>
	public void SetScrollBarValues(Size PictureZoomSize, int hLargeChange, int vLargeChange, Point ZoomMiddlePoint)
	{
		hScrollBar1.Minimum = 0;
		if (PictureZoomSize.Width - pictureBoxZoom.ClientSize.Width > 0)
		{
			hScrollBar1.Maximum = PictureZoomSize.Width;
		}
		// When the other bar is showing it covers part of the client area, so its thickness is
		// added to the range to let the last pixels scroll into view.
		if (vScrollBar1.Visible && PictureZoomSize.Width - pictureBoxZoom.ClientSize.Width > 0)
		{
			hScrollBar1.Maximum += vScrollBar1.Width;
		}
		hScrollBar1.LargeChange = hLargeChange;
		// SmallChange is one twentieth of the range: a Maximum of 1000 gives steps of 50.
		hScrollBar1.SmallChange = hScrollBar1.Maximum / 20;
		// Moves the left edge half a page left of the middle point: with a middle X of 300 and a
		// LargeChange of 400, Value becomes 100. A middle X below 200 gives 0.
		hScrollBar1.Value = Math.Max(ZoomMiddlePoint.X - (int)((double)hLargeChange / 2.0), 0);
		vScrollBar1.Minimum = 0;
		if (PictureZoomSize.Height - pictureBoxZoom.ClientSize.Height > 0)
		{
			vScrollBar1.Maximum = PictureZoomSize.Height;
		}
		if (hScrollBar1.Visible && PictureZoomSize.Height - pictureBoxZoom.ClientSize.Height > 0)
		{
			vScrollBar1.Maximum += hScrollBar1.Height;
		}
		vScrollBar1.LargeChange = vLargeChange;
		vScrollBar1.SmallChange = vScrollBar1.Maximum / 20;
		vScrollBar1.Value = Math.Max(ZoomMiddlePoint.Y - (int)((double)vLargeChange / 2.0), 0);
	}

	private void HandleScroll(object sender, ScrollEventArgs se)
	{
		// Scroll values are in zoomed-image coordinates and are converted back to the original
		// image. The zoom rectangle keeps its size and only moves. The middle point and both
		// transform matrices are recomputed from the new rectangle before the repaint.
		Point Position_AfterScroll = Utils.TransformZoomPointToOriginal_BigImage(new Point(hScrollBar1.Value, vScrollBar1.Value), ActualPicture.Size, ZoomImageSize);
		ZoomRect_OrigImage = new Rectangle(Position_AfterScroll, new Size(ZoomRectSize.Width, ZoomRectSize.Height));
		ZoomMiddlePoint = new Point(Position_AfterScroll.X + (int)((double)ZoomRectSize.Width / 2.0), Position_AfterScroll.Y + (int)((double)ZoomRectSize.Height / 2.0));
		Utils.CreateTMatrix(pictureBoxZoom, ZoomRect_OrigImage, ref TMatrix_OrigToZoomPoints, ref TMatrix_ZoomToOrigPoints);
		PaintActualPictureInZoom();
		writeLog("-- Moving the scrolls");
	}

	/// <summary>
	/// Fills the parts grid from the part file named by resource String115. An empty PartList
	/// returns before the grid is cleared, so the previous rows stay. A missing file is only
	/// logged; other I/O, access and index errors are shown to the user as well.
	/// </summary>
	private void readInitialPartData()
	{
		try
		{
			KSXFileClass.readInitialPart(rm.GetString("String115", CultureClass.culture), ref PartList);
			if (PartList.Count <= 0)
			{
				return;
			}
			int rowIndex = 0;
			object[] values = new object[2];
			// Stays -1 when no part is used; with more than one row no current cell is then set.
			int firstUsedRow = -1;
			// Rows are added in PartList order, so each row index equals the part's position in
			// PartList.
			partsColorDataGridView1.Rows.Clear();
			foreach (BuildingPartObject part in PartList)
			{
				// Column 0 starts unchecked and column 1 holds the name. Column 2 is a colour
				// swatch. Every cell's selection colour is set to the part colour so a selected
				// row keeps its colour.
				values[0] = false;
				values[1] = part.partName;
				partsColorDataGridView1.Rows.Add(values);
				partsColorDataGridView1.Rows[rowIndex].Cells[2].Style.BackColor = part.partColor;
				partsColorDataGridView1.Rows[rowIndex].Cells[0].Style.SelectionBackColor = part.partColor;
				partsColorDataGridView1.Rows[rowIndex].Cells[1].Style.SelectionBackColor = part.partColor;
				partsColorDataGridView1.Rows[rowIndex].Cells[2].Style.SelectionBackColor = part.partColor;
				if (part.partUsed == 0)
				{
					partsColorDataGridView1.Rows[rowIndex].Visible = false;
				}
				else if (firstUsedRow == -1)
				{
					firstUsedRow = rowIndex;
				}
				rowIndex++;
			}
			// With several rows, the first visible part becomes current, or no cell when all parts
			// are unused. With a single row, row 0 is made current directly.
			if (partsColorDataGridView1.Rows.Count > 1)
			{
				partsColorDataGridView1.CurrentCell = firstUsedRow == -1 ? null : partsColorDataGridView1.Rows[firstUsedRow].Cells[0];
			}
			else
			{
				partsColorDataGridView1.CurrentCell = partsColorDataGridView1.Rows[0].Cells[0];
			}
			// Selection is cleared after setting the current cell, so no row starts highlighted.
			partsColorDataGridView1.ClearSelection();
			partsColorDataGridView1.Invalidate();
		}
		catch (FileNotFoundException ex)
		{
			writeLog("readInitialPartData No Default part file" + ex.Message);
		}
		catch (IOException ex2)
		{
			MessageBox.Show(rm.GetString("String091", CultureClass.culture), rm.GetString("String014", CultureClass.culture), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			writeLog("Error in readInitialPartData " + ex2.Message);
		}
		catch (UnauthorizedAccessException ex3)
		{
			MessageBox.Show(rm.GetString("String092", CultureClass.culture), rm.GetString("String014", CultureClass.culture), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			writeLog("Error in readInitialPartData " + ex3.Message);
		}
		catch (IndexOutOfRangeException ex4)
		{
			MessageBox.Show(rm.GetString("String118", CultureClass.culture), rm.GetString("String014", CultureClass.culture), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			writeLog("Error in readInitialPartData " + ex4.Message);
			writeLog(ex4.StackTrace);
		}
	}

	/// <summary>
	/// Same grid fill as readInitialPartData, but reads the part file named by resource String196.
	/// </summary>
	private void readInitialPartDataWithGroupedColors()
	{
		try
		{
			KSXFileClass.readInitialPart(rm.GetString("String196", CultureClass.culture), ref PartList);
			if (PartList.Count <= 0)
			{
				return;
			}
			int rowIndex = 0;
			object[] values = new object[2];
			int firstUsedRow = -1;
			partsColorDataGridView1.Rows.Clear();
			foreach (BuildingPartObject part in PartList)
			{
				values[0] = false;
				values[1] = part.partName;
				partsColorDataGridView1.Rows.Add(values);
				partsColorDataGridView1.Rows[rowIndex].Cells[2].Style.BackColor = part.partColor;
				partsColorDataGridView1.Rows[rowIndex].Cells[0].Style.SelectionBackColor = part.partColor;
				partsColorDataGridView1.Rows[rowIndex].Cells[1].Style.SelectionBackColor = part.partColor;
				partsColorDataGridView1.Rows[rowIndex].Cells[2].Style.SelectionBackColor = part.partColor;
				if (part.partUsed == 0)
				{
					partsColorDataGridView1.Rows[rowIndex].Visible = false;
				}
				else if (firstUsedRow == -1)
				{
					firstUsedRow = rowIndex;
				}
				rowIndex++;
			}
			if (partsColorDataGridView1.Rows.Count > 1)
			{
				partsColorDataGridView1.CurrentCell = firstUsedRow == -1 ? null : partsColorDataGridView1.Rows[firstUsedRow].Cells[0];
			}
			else
			{
				partsColorDataGridView1.CurrentCell = partsColorDataGridView1.Rows[0].Cells[0];
			}
			partsColorDataGridView1.ClearSelection();
			partsColorDataGridView1.Invalidate();
		}
		catch (FileNotFoundException ex)
		{
			writeLog("readInitialPartData No Default part file" + ex.Message);
		}
		catch (IOException ex2)
		{
			MessageBox.Show(rm.GetString("String091", CultureClass.culture), rm.GetString("String014", CultureClass.culture), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			writeLog("Error in readInitialPartData " + ex2.Message);
		}
		catch (UnauthorizedAccessException ex3)
		{
			MessageBox.Show(rm.GetString("String092", CultureClass.culture), rm.GetString("String014", CultureClass.culture), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			writeLog("Error in readInitialPartData " + ex3.Message);
		}
		catch (IndexOutOfRangeException ex4)
		{
			MessageBox.Show(rm.GetString("String118", CultureClass.culture), rm.GetString("String014", CultureClass.culture), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			writeLog("Error in readInitialPartData " + ex4.Message);
			writeLog(ex4.StackTrace);
		}
	}

	private void InitializeDataGrid()
	{
		// Column 1 takes the grid width minus 54, which leaves 54 pixels for column 0 and the
		// 25-pixel colour column.
		partsColorDataGridView1.Columns[1].Width = partsColorDataGridView1.Width - 54;
		partsColorDataGridView1.Columns[2].Width = 25;
		readInitialPartData();
	}

	/// <summary>
	/// Opens a picture as the single view, discards that view's drawn objects, and resets the zoom
	/// and rotation tools. Results from earlier measurements can be saved to KSX first. Afterwards,
	/// only results belonging to the single view are removed.
	/// </summary>
	private void openPictureToolStripMenuItem_Click(object sender, EventArgs e)
	{
		writeLog("-- openPictureToolStripMenuItem_Click start");
		openFileDialog1.Filter = "BMP (*.bmp)|*.bmp|JPG (*.jpg)|*.jpg|GIF (*.gif)|*.gif|PDF (*.pdf)|*.pdf|JPEG (*.jpeg)|*.jpeg|全てのファイル (*.*)|*.*";
		openFileDialog1.FileName = " ";
		openFileDialog1.RestoreDirectory = true;
		string dialogTitle = "";
		if (CurrentMenuType == MenuType.Drawing)
		{
			dialogTitle = rm.GetString("String114", CultureClass.culture);
		}
		else
		{
			dialogTitle = rm.GetString("String016", CultureClass.culture);
		}
		openFileDialog1.Title = dialogTitle;
		// FilterIndex is 1-based, so 2 preselects the JPG filter.
		openFileDialog1.FilterIndex = 2;
		if (openFileDialog1.ShowDialog() == DialogResult.OK)
		{
			PictureFileName = openFileDialog1.FileName;
			writeLog("-- File Name : " + PictureFileName);
			string extension = Path.GetExtension(PictureFileName);
			// The extension test ignores case, so ".PDF" also takes the PDF path.
			if (extension != null && extension.ToLowerInvariant() == ".pdf")
			{
				try
				{
					OriginalPicture = (Bitmap)Utils.ExtractImage(PictureFileName, rm.GetString("String201", CultureClass.culture), rm.GetString("String202", CultureClass.culture));
				}
				catch (FormatException ex)
				{
					MessageBox.Show(rm.GetString("String199", CultureClass.culture), rm.GetString("String014", CultureClass.culture), MessageBoxButtons.OK, MessageBoxIcon.Hand);
					writeLog("openPictureToolStripMenuItem_Click " + ex.Message);
					writeLog(ex.StackTrace);
					return;
				}
				catch (IndexOutOfRangeException ex2)
				{
					MessageBox.Show(rm.GetString("String199", CultureClass.culture), rm.GetString("String014", CultureClass.culture), MessageBoxButtons.OK, MessageBoxIcon.Hand);
					writeLog("openPictureToolStripMenuItem_Click " + ex2.Message);
					writeLog(ex2.StackTrace);
					return;
				}
				catch (ArgumentException ex3)
				{
					// Only an ArgumentException whose message begins with 'W' shows a message box;
					// any other is just logged. Every exception here ends the open.
					if (ex3.Message[0] == 'W')
					{
						MessageBox.Show("Wrong PDF file!", rm.GetString("String014", CultureClass.culture), MessageBoxButtons.OK, MessageBoxIcon.Hand);
					}
					writeLog("openPictureToolStripMenuItem_Click " + ex3.Message);
					writeLog(ex3.StackTrace);
					return;
				}
				if (OriginalPicture == null)
				{
					return;
				}
			}
			else
			{
				try
				{
					OriginalPicture = (Bitmap)Utils.NonLockingOpen(PictureFileName);
				}
				catch (Exception ex4)
				{
					MessageBox.Show(rm.GetString("String240", CultureClass.culture), rm.GetString("String014", CultureClass.culture), MessageBoxButtons.OK, MessageBoxIcon.Hand);
					writeLog("openPictureToolStripMenuItem_Click " + ex4.Message);
					writeLog(ex4.StackTrace);
					return;
				}
			}
			// Pictures wider than 2048 or taller than 1536 are resized with ChangeSize before use.
			if (OriginalPicture.Width > 2048 || OriginalPicture.Height > 1536)
			{
				OriginalPicture = Utils.ResizeImage(OriginalPicture, ChangeSize);
			}
			// ActualPicture and SinglePicture are separate copies of the loaded bitmap. The old
			// SinglePicture is disposed before it is replaced.
			ActualPicture = new Bitmap(OriginalPicture);
			SinglePicture?.Dispose();
			SinglePicture = new Bitmap(ActualPicture);
			pictureBoxImage.Image = ActualPicture;
			PictureFileNameSingle = PictureFileName;
			toolStripButtonF.Enabled = true;
			showSingleImageToolStripMenuItem.Enabled = true;
			// Clears every drawn object of the single view, because it belonged to the previous
			// picture.
			FObjectProy?.DeletteAll();
			if (FObject != null)
			{
				FObject.DeletteAll();
				FObject = null;
			}
			if (panelPerspective.Visible)
			{
				HidePerspectivePictureBox();
			}
			PerspPicture?.Dispose();
			FArea?.DeletteAll();
			PRegions?.DeleteAll();
			FAreaRem?.DeletteAll();
			FLineList?.DeletteAll();
			if (resultDataGridView.RowCount > 0)
			{
				DialogResult dialogResult = MessageBox.Show(rm.GetString("String090", CultureClass.culture), rm.GetString("String014", CultureClass.culture), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
				if (dialogResult == DialogResult.Yes)
				{
					saveKSXToolStripMenuItem_Click(sender, e);
				}
				// Walks backwards so that removing a row does not shift the rows still to be
				// visited.
				for (int rowIndex = resultDataGridView.RowCount - 1; rowIndex >= 0; rowIndex--)
				{
					DataGridViewRow dataGridViewRow = resultDataGridView.Rows[rowIndex];
					// Cells 3 to 6 hold the text written by UpdatePartList: part ID, kind code,
					// measure ID and view name. View parsing ignores case.
					ViewType viewType = (ViewType)Enum.Parse(typeof(ViewType), (string)resultDataGridView.Rows[rowIndex].Cells[6].Value, ignoreCase: true);
					int partID = int.Parse((string)resultDataGridView.Rows[rowIndex].Cells[3].Value);
					int resultKind = int.Parse((string)resultDataGridView.Rows[rowIndex].Cells[4].Value);
					int measureID = int.Parse((string)resultDataGridView.Rows[rowIndex].Cells[5].Value);
					if (viewType == ViewType.None)
					{
						resultDataGridView.Rows.Remove(dataGridViewRow);
						// Kind 6 marks an area. Its target and removed-area entries share one
						// index, so both lists lose the same position. Any other kind is treated
						// as a distance.
						if (resultKind == 6)
						{
							int resultIndex = PartList[partID].findResultIndex(measureID, (int)MeasureType.Area);
							PartList[partID].targetAreaList.RemoveAt(resultIndex);
							PartList[partID].removeAreaList.RemoveAt(resultIndex);
						}
						else
						{
							int resultIndex = PartList[partID].findResultIndex(measureID, (int)MeasureType.Distance);
							PartList[partID].distanceList.RemoveAt(resultIndex);
						}
					}
				}
			}
			else
			{
				// Without results, the part grid is reloaded from the default part file instead.
				readInitialPartData();
			}
			showSingleImageToolStripMenuItem_Click(sender, e);
			pictureBoxZoom.Focus();
			resultDataGridView.ClearSelection();
			selectedMeasureIndex = -2;
			setTabButtonMenuEnabled(false);
			selectCutToolStripButton.Enabled = true;
			selectCutToolStripMenuItem.Enabled = true;
			// The rotation reference sits at the zoom box centre. The second point lies 20 pixels
			// to its right, giving a horizontal starting line.
			RefPointToRotate = new Point(pictureBoxZoom.Width / 2, pictureBoxZoom.Height / 2);
			NewPointToRotate = new Point(RefPointToRotate.X + 20, RefPointToRotate.Y);
			RotateActived = false;
		}
	}

	/// <summary>
	/// Saves ActualPicture with the overlays of the current view painted on a copy, so the working
	/// picture is left unchanged. In the four-view case paintImage receives nulls instead of
	/// per-view lists.
	/// </summary>
	private void saveImageToolStripMenuItem_Click(object sender, EventArgs e)
	{
		writeLog("-- saveImageToolStripMenuItem_Click");
		saveFileDialog1.Filter = "BMP (*.bmp)|*.bmp|JPG (*.jpg)|*.jpg|GIF (*.gif)|*.gif";
		saveFileDialog1.FileName = Path.GetFileNameWithoutExtension(PictureFileName) + "_Image";
		saveFileDialog1.FilterIndex = 2;
		saveFileDialog1.Title = rm.GetString("String095", CultureClass.culture);
		saveFileDialog1.RestoreDirectory = true;
		ImageFormat imageFormat = ImageFormat.Jpeg;
		if (saveFileDialog1.ShowDialog() == DialogResult.OK)
		{
			try
			{
				TempPicture?.Dispose();
				TempPicture = new Bitmap(ActualPicture);
				Graphics graphics = Graphics.FromImage(TempPicture);
				switch (CurrentViewType)
				{
				case ViewType.None:
					paintImage(graphics, FObjectProy, FObject, FArea, FAreaRem, FLineList, PRegions, ViewType.None);
					break;
				case ViewType.North:
					paintImage(graphics, FObjectProyN, FObjectN, FAreaN, FAreaRemN, FLineListN, PRegions, ViewType.North);
					break;
				case ViewType.South:
					paintImage(graphics, FObjectProyS, FObjectS, FAreaS, FAreaRemS, FLineListS, PRegions, ViewType.South);
					break;
				case ViewType.East:
					paintImage(graphics, FObjectProyE, FObjectE, FAreaE, FAreaRemE, FLineListE, PRegions, ViewType.East);
					break;
				case ViewType.West:
					paintImage(graphics, FObjectProyW, FObjectW, FAreaW, FAreaRemW, FLineListW, PRegions, ViewType.West);
					break;
				case ViewType.All:
					paintImage(graphics, null, null, null, null, null, null, ViewType.All);
					break;
				}
				graphics.Dispose();
				// Filter 1 saves BMP and filter 3 saves GIF. Any other index keeps the JPEG
				// default set above.
				if (saveFileDialog1.FilterIndex == 1)
				{
					imageFormat = ImageFormat.Bmp;
				}
				else if (saveFileDialog1.FilterIndex == 3)
				{
					imageFormat = ImageFormat.Gif;
				}
				TempPicture.Save(saveFileDialog1.FileName, imageFormat);
				TempPicture.Dispose();
			}
			catch (IOException ex)
			{
				MessageBox.Show(ex.Message);
				writeLog("Error in saveImageToolStripMenuItem1_Click ");
				writeLog(ex.Message);
			}
			catch (UnauthorizedAccessException ex2)
			{
				MessageBox.Show(ex2.Message);
				writeLog("Error in saveImageToolStripMenuItem1_Click");
				writeLog(ex2.Message);
			}
			catch (System.Runtime.InteropServices.ExternalException ex3)
			{
				MessageBox.Show(ex3.Message);
				writeLog("Error in saveImageToolStripMenuItem1_Click");
				writeLog(ex3.Message);
			}
			writeLog("-- saveImageToolStripMenuItem1_Click saved ");
		}
		else
		{
			writeLog("-- saveImageToolStripMenuItem1_Click cancelled ");
		}
	}

	/// <summary>
	/// Reads a CSV of measurements and shows them in textBoxResults. Once a file is chosen, it also
	/// enables saving results and KSX.
	/// </summary>
	private void openResultsToolStripMenuItem_Click(object sender, EventArgs e)
	{
		writeLog("-- openResultsToolStripMenuItem_Click");
		openFileDialog1.Filter = "CSV (*.csv)|*.csv";
		openFileDialog1.FileName = " ";
		openFileDialog1.Title = rm.GetString("String069", CultureClass.culture);
		openFileDialog1.RestoreDirectory = true;
		if (openFileDialog1.ShowDialog() == DialogResult.OK)
		{
			Measurements.ReadCSV(openFileDialog1.FileName);
			FillTextBoxWithResults(textBoxResults, rm.GetString("String060", CultureClass.culture), rm.GetString("String067", CultureClass.culture));
			writeLog("-- File Name:" + openFileDialog1.FileName);
			saveResultsToolStripMenuItem.Enabled = true;
			saveKSXToolStripButton.Enabled = true;
		}
		else
		{
			writeLog("-- Read CSV cancelled");
		}
	}

	/// <summary>
	/// Saves the detailed CSV with isWriteDetail cleared first. The suggested name is the picture
	/// name plus resource String120 plus today's date, e.g. "house_" + that text + "20240131" for a
	/// picture named house.
	/// </summary>
	private void saveTestResultsToolStripMenuItem_Click(object sender, EventArgs e)
	{
		writeLog("-- saveTestResultsToolStripMenuItem_Click ");
		isWriteDetail = false;
		try
		{
			saveFileDialog1.Filter = "CSV (*.csv)|*.csv";
			saveFileDialog1.FileName = Path.GetFileNameWithoutExtension(PictureFileName) + "_" + rm.GetString("String120", CultureClass.culture) + DateTime.Today.ToString("yyyyMMdd");
			saveFileDialog1.Title = rm.GetString("String019", CultureClass.culture);
			saveFileDialog1.RestoreDirectory = true;
			// An empty file name is treated as a cancel.
			if (saveFileDialog1.ShowDialog() == DialogResult.OK && saveFileDialog1.FileName != "")
			{
				writeLog("-- File Name:" + saveFileDialog1.FileName);
				saveDetailedCSV(saveFileDialog1.FileName);
			}
			else
			{
				writeLog("-- Save cancelled ");
			}
		}
		catch (IOException ex)
		{
			MessageBox.Show(rm.GetString("String091", CultureClass.culture), rm.GetString("String014", CultureClass.culture), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			writeLog("Error in saveResult " + ex.Message);
		}
	}

	/// <summary>
	/// Rebuilds both grids from PartList. Each part gets one row in the parts grid, followed by one
	/// result row per target area and then one per distance line. Rows of unused parts are added
	/// but hidden, which keeps the row-to-part mapping intact. Afterwards, NeedSaveResults is
	/// cleared because the grids now mirror PartList.
	/// </summary>
	private void UpdatePartList()
	{
		partsColorDataGridView1.Rows.Clear();
		resultDataGridView.Rows.Clear();
		int index = 0;
		object[] values = new object[2];
		foreach (BuildingPartObject part in PartList)
		{
			// The count taken before Add is the index the new row will receive.
			index = partsColorDataGridView1.Rows.Count;
			values[0] = false;
			values[1] = part.partName;
			partsColorDataGridView1.Rows.Add(values);
			partsColorDataGridView1.Rows[index].Cells[2].Style.BackColor = part.partColor;
			partsColorDataGridView1.Rows[index].Cells[0].Style.SelectionBackColor = part.partColor;
			partsColorDataGridView1.Rows[index].Cells[1].Style.SelectionBackColor = part.partColor;
			partsColorDataGridView1.Rows[index].Cells[2].Style.SelectionBackColor = part.partColor;
			if (part.partUsed == 0)
			{
				partsColorDataGridView1.Rows[index].Visible = false;
			}
			string unit = " ㎡ ";
			int resultRow = resultDataGridView.Rows.Count;
			for (int i = 0; i < part.targetAreaList.Count; i++)
			{
				resultDataGridView.Rows.Add(part.targetAreaList[i].AreaName);
				// The area shown is the target area minus its removed total at the same index:
				// 120.50 minus 20.25 displays as "100.25 ㎡ ". "F" uses the current culture's
				// default decimal count.
				resultDataGridView.Rows[resultRow].Cells[1].Value = (part.targetAreaList[i].AreaValue - part.removeAreaList[i].TotalAreaValue).ToString("F") + unit;
				resultDataGridView.Rows[resultRow].Cells[2].Style.BackColor = part.targetAreaList[i].AreaColor;
				resultDataGridView.Rows[resultRow].Cells[0].Style.SelectionBackColor = part.targetAreaList[i].AreaColor;
				resultDataGridView.Rows[resultRow].Cells[1].Style.SelectionBackColor = part.targetAreaList[i].AreaColor;
				resultDataGridView.Rows[resultRow].Cells[2].Style.SelectionBackColor = part.targetAreaList[i].AreaColor;
				string pitchText = "";
				// The roof pitch is appended to the tooltip only when one is present.
				if (part.targetAreaList[i].PitchOfRoof.Length > 0)
				{
					pitchText = " :" + part.targetAreaList[i].PitchOfRoof;
				}
				resultDataGridView.Rows[resultRow].Cells[0].ToolTipText = part.partName + pitchText;
				resultDataGridView.Rows[resultRow].Cells[1].ToolTipText = part.partName + pitchText;
				resultDataGridView.Rows[resultRow].Cells[3].Value = part.partID.ToString();
				// Kind code 6 marks an area row, which the open-picture handler checks when
				// deleting results. Kind code 7 marks a distance row.
				resultDataGridView.Rows[resultRow].Cells[4].Value = 6.ToString();
				resultDataGridView.Rows[resultRow].Cells[5].Value = part.targetAreaList[i].ID.ToString();
				resultDataGridView.Rows[resultRow].Cells[6].Value = part.targetAreaList[i].View.ToString();
				if (part.partUsed == 0)
				{
					resultDataGridView.Rows[resultRow].Visible = false;
				}
				resultRow++;
			}
			unit = " m ";
			resultRow = resultDataGridView.Rows.Count;
			foreach (MeasureLine distance in part.distanceList)
			{
				resultDataGridView.Rows.Add(distance.LineName);
				// A distance row shows only the last value in the line's DistanceList.
				resultDataGridView.Rows[resultRow].Cells[1].Value = distance.DistanceList[distance.DistanceList.Count - 1].ToString("F") + unit;
				resultDataGridView.Rows[resultRow].Cells[2].Style.BackColor = distance.LineColor;
				resultDataGridView.Rows[resultRow].Cells[0].Style.SelectionBackColor = distance.LineColor;
				resultDataGridView.Rows[resultRow].Cells[1].Style.SelectionBackColor = distance.LineColor;
				resultDataGridView.Rows[resultRow].Cells[2].Style.SelectionBackColor = distance.LineColor;
				resultDataGridView.Rows[resultRow].Cells[3].Value = part.partID.ToString();
				resultDataGridView.Rows[resultRow].Cells[4].Value = 7.ToString();
				resultDataGridView.Rows[resultRow].Cells[5].Value = distance.ID.ToString();
				resultDataGridView.Rows[resultRow].Cells[6].Value = distance.View.ToString();
				resultDataGridView.Rows[resultRow].Cells[0].ToolTipText = part.partName;
				resultDataGridView.Rows[resultRow].Cells[1].ToolTipText = part.partName;
				if (part.partUsed == 0)
				{
					resultDataGridView.Rows[resultRow].Visible = false;
				}
				resultRow++;
			}
		}
		partsColorDataGridView1.ClearSelection();
		resultDataGridView.ClearSelection();
		openPartData_MenuOptionsStatus();
		// The declaration and detail-save menus are enabled only when at least one result row
		// exists.
		if (resultDataGridView.Rows.Count > 0)
		{
			declarationToolStripMenuItem.Enabled = true;
			saveDetailToolStripMenuItem.Enabled = true;
		}
		NeedSaveResults = false;
	}

	/// <summary>
	/// Loads the chosen KSX, records it in the recent-files menu, then switches to a loaded view.
	/// </summary>
	private void openKSXToolStripMenuItem_Click(object sender, EventArgs e)
	{
		openFileDialog2.Filter = "KSX (*.ksx)|*.ksx";
		openFileDialog2.FileName = " ";
		openFileDialog2.Title = rm.GetString("String080", CultureClass.culture);
		if (openFileDialog2.ShowDialog() == DialogResult.OK)
		{
			OpenKSX(openFileDialog2.FileName);
			mruMenu.AddFile(openFileDialog2.FileName);
			UpdateView(sender, e);
		}
	}

	/// <summary>
	/// Shows the first loaded picture in the order single, north, south, east, west. When all four
	/// elevations are loaded, the four-view layout is then shown with a forced refresh.
	/// </summary>
	private void UpdateView(object sender, EventArgs e)
	{
		if (SinglePicture != null)
		{
			toolStripButtonF_Click(sender, e);
		}
		else if (NorthPicture != null)
		{
			toolStripButtonN_Click(sender, e);
		}
		else if (SouthPicture != null)
		{
			toolStripButtonS_Click(sender, e);
		}
		else if (EastPicture != null)
		{
			toolStripButtonE_Click(sender, e);
		}
		else if (WestPicture != null)
		{
			toolStripButtonW_Click(sender, e);
		}
		if (NorthPicture != null && SouthPicture != null && EastPicture != null && WestPicture != null)
		{
			AllPictureNeedsUpdate = true;
			toolStripButton4Views_Click(sender, e);
		}
	}

	/// <summary>
	/// Loads a KSX project into PartList, the images and DeclarationList. If the load yields no
	/// images, the method returns before clearing anything, so the current views stay. Otherwise,
	/// every view slot is cleared and disabled. Each loaded image is then routed back into its slot
	/// by the text in its view tag.
	/// </summary>
	private void OpenKSX(string fileName)
	{
		List<Image> images = null;
		MeasureResultFile measureResultFile = new MeasureResultFile();
		// Declaration headers are filled from resources only when no declaration exists yet. An
		// existing one is passed to LoadKSX as it is.
		if (DeclarationList == null)
		{
			DeclarationList = new DeclarationClass();
			DeclarationList.DeclarationHeader = rm.GetString("String154", CultureClass.culture);
			DeclarationList.WorkHeader = rm.GetString("String155", CultureClass.culture);
			DeclarationList.CompanyHeader = rm.GetString("String156", CultureClass.culture);
			DeclarationList.AreaHeader = rm.GetString("String157", CultureClass.culture);
			DeclarationList.UnitHeader = rm.GetString("String158", CultureClass.culture);
			DeclarationList.PriceXUnitHeader = rm.GetString("String159", CultureClass.culture);
			DeclarationList.PriceHeader = rm.GetString("String160", CultureClass.culture);
			DeclarationList.TotalHeader = rm.GetString("String167", CultureClass.culture);
		}
		KSXFileClass.LoadKSX(fileName, ref images, ref PartList, ref measureResultFile, ref DeclarationList);
		if (images == null)
		{
			return;
		}
		// Each ClearData call also receives the shared PerspPicture and PRegions.
		ClearData(ref SinglePicture, ref FObjectProy, ref FObject, ref PerspPicture, ref FArea, ref PRegions, ref FAreaRem, ref FLineList);
		toolStripButtonF.Checked = false;
		toolStripButtonF.Enabled = false;
		showSingleImageToolStripMenuItem.Enabled = false;
		ClearData(ref NorthPicture, ref FObjectProyN, ref FObjectN, ref PerspPicture, ref FAreaN, ref PRegions, ref FAreaRemN, ref FLineListN);
		toolStripButtonN.Checked = false;
		toolStripButtonN.Enabled = false;
		northElevationToolStripMenuItem.Enabled = false;
		ClearData(ref SouthPicture, ref FObjectProyS, ref FObjectS, ref PerspPicture, ref FAreaS, ref PRegions, ref FAreaRemS, ref FLineListS);
		toolStripButtonS.Checked = false;
		toolStripButtonS.Enabled = false;
		southElevationToolStripMenuItem.Enabled = false;
		ClearData(ref EastPicture, ref FObjectProyE, ref FObjectE, ref PerspPicture, ref FAreaE, ref PRegions, ref FAreaRemE, ref FLineListE);
		toolStripButtonE.Checked = false;
		toolStripButtonE.Enabled = false;
		eastElevationToolStripMenuItem.Enabled = false;
		ClearData(ref WestPicture, ref FObjectProyW, ref FObjectW, ref PerspPicture, ref FAreaW, ref PRegions, ref FAreaRemW, ref FLineListW);
		toolStripButtonW.Checked = false;
		toolStripButtonW.Enabled = false;
		westElevationToolStripMenuItem.Enabled = false;
		if (panelPerspective.Visible)
		{
			HidePerspectivePictureBox();
		}
		for (int i = 0; i < images.Count; i++)
		{
			// The view tag holds ASCII text split into lines. The first line names the target
			// slot, and an unrecognised name leaves the image unassigned.
			string[] imageInfo = System.Text.Encoding.ASCII.GetString(images[i].GetPropertyItem(KSXFileClass.ViewTagId).Value).Split('\n');
			switch (imageInfo[0])
			{
			case "SinglePicture":
				SinglePicture = (Bitmap)images[i];
				if (SinglePicture != null)
				{
					toolStripButtonF.Enabled = true;
					showSingleImageToolStripMenuItem.Enabled = true;
				}
				// Tags with at least 11 lines also carry a drawn object, which getObject rebuilds
				// and which is then given the slot's view.
				if (imageInfo.Length >= 11)
				{
					FObject = getObject(imageInfo);
					FObject.View = ViewType.None;
				}
				break;
			case "NorthPicture":
				NorthPicture = (Bitmap)images[i];
				if (NorthPicture != null)
				{
					toolStripButtonN.Enabled = true;
					northElevationToolStripMenuItem.Enabled = true;
				}
				if (imageInfo.Length >= 11)
				{
					FObjectN = getObject(imageInfo);
					FObjectN.View = ViewType.North;
				}
				break;
			case "SouthPicture":
				SouthPicture = (Bitmap)images[i];
				if (SouthPicture != null)
				{
					toolStripButtonS.Enabled = true;
					southElevationToolStripMenuItem.Enabled = true;
				}
				if (imageInfo.Length >= 11)
				{
					FObjectS = getObject(imageInfo);
					FObjectS.View = ViewType.South;
				}
				break;
			case "EastPicture":
				EastPicture = (Bitmap)images[i];
				if (EastPicture != null)
				{
					toolStripButtonE.Enabled = true;
					eastElevationToolStripMenuItem.Enabled = true;
				}
				if (imageInfo.Length >= 11)
				{
					FObjectE = getObject(imageInfo);
					FObjectE.View = ViewType.East;
				}
				break;
			case "WestPicture":
				WestPicture = (Bitmap)images[i];
				if (WestPicture != null)
				{
					toolStripButtonW.Enabled = true;
					westElevationToolStripMenuItem.Enabled = true;
				}
				if (imageInfo.Length >= 11)
				{
					FObjectW = getObject(imageInfo);
					FObjectW.View = ViewType.West;
				}
				break;
			}
		}
		// Once every slot is filled, the menus, cursor, current function and rotation state are
		// reset. UpdatePartList then rebuilds the grids from the loaded parts.
		checkEnableShow4Views();
		PictureZoom?.Dispose();
		OpenPicture_MenuOptionsStatus();
		panelPerspective.Visible = false;
		setCursor(Cursors.Default);
		FunctionInt = FUNCTION_NOTHING;
		RotateActived = false;
		UpdatePartList();
		Invalidate();
		pictureBoxZoom.Invalidate();
	}
}
