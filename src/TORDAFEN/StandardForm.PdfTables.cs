/*
 * Measures an area against a reference object on the zoomed picture, saves annotated JPEGs of the
 * result, and turns the rows of resultDataGridView into per-view images and PDFjet tables. The
 * grid is the shared state that ties these methods together: column 0 holds a name, 1 a value, 2 a
 * color swatch in its cell back color, 3 a PartList index, 4 a result type, 5 a result id and 6
 * the view name. Every grid-reading method parses column 6 back into ViewType to filter rows.
 * NumberOfRowForView counts a view's rows and reports the grid index of its 15th one, a value that
 * can serve as the startrow of TableOfResultsInPDFForViewFromStartRow.
 */
namespace TORDAFEN {
    using PDFjet.NET;
    using SoftwareLocker;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.IO.Ports;
    using System.Timers;
    using System.Windows.Forms;

    public partial class StandardForm : Form {
        /// <summary>
        /// Runs the same measurement twice, first on points taken through the perspective step and
        /// then on zoom-only points, so each call adds two measure results and writes two JPEGs.
        /// Each pass recalculates the object's real area, derives its green area from the
        /// transformed points, computes FArea from both, and then draws both point lists on a
        /// picture.
        /// </summary>
        private void testCalculateAreaForActualPicture_Zoom(string PictureName, string AreaName) {
            this.Cursor = Cursors.WaitCursor;
            // Points are first mapped by TMatrix_OrigToZoomPoints, and that result is then mapped
            // by TMatrix_OrigToPersp, so the perspective step works on zoom coordinates.
            var objectZoomPoints = Utils.TransformPointListWithMatrix(this.FObject.Points, this.TMatrix_OrigToZoomPoints);
            var objectPerspPoints = Utils.TransformPointListWithMatrix(objectZoomPoints, this.TMatrix_OrigToPersp);
            // The object's area must be recalculated before FArea reads FObject.AreaValue, because
            // the area value is derived from the object's area, its green area and the area points
            // together.
            this.FObject.CalculateRealArea();
            var objectGreenArea = this.FObject.CalculateGreenArea(objectPerspPoints);
            var areaZoomPoints = Utils.TransformPointListWithMatrix(this.FArea.Points, this.TMatrix_OrigToZoomPoints);
            var areaPerspPoints = Utils.TransformPointListWithMatrix(areaZoomPoints, this.TMatrix_OrigToPersp);
            this.FArea.CalculateRealArea(this.FObject.AreaValue, objectGreenArea, areaPerspPoints);
            // Path.GetFileName keeps only the file name, so a PictureName of out\img1 gives
            // img1_Persp.jpg. The result is added and then fetched with GetLast, so the area
            // result attaches to this new entry.
            this.Measurements.AddMeasureResult(Path.GetFileName(PictureName + "_Persp.jpg"));
            var last = this.Measurements.GetLast();
            last.AddAreaResult(AreaName, this.FArea.AreaValue);
            this.writeLog("-- Area Results(Zoom): " + this.FArea.AreaValue.ToString() + " ㎡");
            // The warped bitmap is built from ZoomPicture with the perspective-to-original matrix
            // and the min/max bounds of the perspective picture. Both point lists are painted on
            // it in their own colors before it is saved.
            var bitmap = Utils.MakePerspectivePicture(this.ZoomPicture, this.TMatrix_PerspToOrig, this.FObject, this.MinX_PerspPicture, this.MinY_PerspPicture, this.MaxX_PerspPicture, this.MaxY_PerspPicture);
            var graphics = Graphics.FromImage(bitmap);
            Utils.PaintPointList(graphics, objectPerspPoints, this.FObject.ObjectColor);
            Utils.PaintPointList(graphics, areaPerspPoints, this.FArea.AreaColor);
            graphics.Dispose();
            bitmap.Save(PictureName + "_Persp.jpg", ImageFormat.Jpeg);
            bitmap.Dispose();
            // In the second pass the perspective matrix is left out, so the area is computed in
            // zoom coordinates. objectGreenArea is overwritten here so that FArea uses this pass's
            // value.
            var objectPoints = Utils.TransformPointListWithMatrix(this.FObject.Points, this.TMatrix_OrigToZoomPoints);
            this.FObject.CalculateRealArea();
            objectGreenArea = this.FObject.CalculateGreenArea(objectPoints);
            var areaPoints = Utils.TransformPointListWithMatrix(this.FArea.Points, this.TMatrix_OrigToZoomPoints);
            this.FArea.CalculateRealArea(this.FObject.AreaValue, objectGreenArea, areaPoints);
            this.Measurements.AddMeasureResult(Path.GetFileName(PictureName + "_Orig.jpg"));
            last = this.Measurements.GetLast();
            last.AddAreaResult(AreaName, this.FArea.AreaValue);
            this.writeLog("-- Area Results(Zoom): " + this.FArea.AreaValue.ToString() + " ㎡");
            // Drawing goes onto a new Bitmap copy, so ZoomPicture itself is never painted on.
            var image = new Bitmap(this.ZoomPicture);
            graphics = Graphics.FromImage(image);
            Utils.PaintPointList(graphics, objectPoints, this.FObject.ObjectColor);
            Utils.PaintPointList(graphics, areaPoints, this.FArea.AreaColor);
            graphics.Dispose();
            image.Save(PictureName + "_Orig.jpg", ImageFormat.Jpeg);
            image.Dispose();
            // The cursor is restored through setCursor, while the wait cursor at entry was set on
            // this.Cursor directly.
            this.setCursor(Cursors.Default);
        }

        private void saveImageToolStripButton_Click(object sender, EventArgs e) {
            // The toolbar button reuses the menu item's handler, so both run the same save code.
            this.saveImageToolStripMenuItem_Click(sender, e);
        }

        /// <summary>
        /// Copies the picture that belongs to the view, using SinglePicture for ViewType.None, and
        /// paints onto the copy every grid result tagged with that view. The returned bitmap is a
        /// new object that the caller owns.
        /// </summary>
        private Bitmap ColoredImageForView(ViewType v) {
            Graphics graphics;
            Bitmap image = null;
            switch (v) {
                case ViewType.None:
                    if (this.SinglePicture != null) {
                        image = new Bitmap(this.SinglePicture);
                    }
                    break;
                case ViewType.North:
                    if (this.NorthPicture != null) {
                        image = new Bitmap(this.NorthPicture);
                    }
                    break;
                case ViewType.South:
                    if (this.SouthPicture != null) {
                        image = new Bitmap(this.SouthPicture);
                    }
                    break;
                case ViewType.East:
                    if (this.EastPicture != null) {
                        image = new Bitmap(this.EastPicture);
                    }
                    break;
                case ViewType.West:
                    if (this.WestPicture != null) {
                        image = new Bitmap(this.WestPicture);
                    }
                    break;
            }
            using (graphics = Graphics.FromImage(image)) {
                for (var i = 0; i < this.resultDataGridView.RowCount; i++) {
                    // Cell 6 holds the view name as text; Enum.Parse with ignoreCase true turns
                    // "north" into ViewType.North.
                    var viewType = (ViewType) Enum.Parse(typeof(ViewType), (string) this.resultDataGridView.Rows[i].Cells[6].Value, true);
                    if (viewType == v) {
                        var backColor = this.resultDataGridView.Rows[i].Cells[2].Style.BackColor;
                        var index = int.Parse((string) this.resultDataGridView.Rows[i].Cells[3].Value);
                        var resultType = int.Parse((string) this.resultDataGridView.Rows[i].Cells[4].Value);
                        var resultId = int.Parse((string) this.resultDataGridView.Rows[i].Cells[5].Value);
                        // Result type 6 is looked up in targetAreaList as an area; any other type
                        // is looked up in distanceList as a distance. Either way, findResultIndex
                        // uses the row's result id.
                        if (resultType == 6) {
                            var areaIndex = this.PartList[index].findResultIndex(resultId, (int)MeasureType.Area);
                            this.PartList[index].targetAreaList[areaIndex].Paint(graphics, v);
                        } else {
                            var distanceIndex = this.PartList[index].findResultIndex(resultId, (int)MeasureType.Distance);
                            this.PartList[index].distanceList[distanceIndex].Paint(graphics, v);
                        }
                    }
                }
            }
            return image;
        }

        /// <summary>
        /// Builds a three-column PDFjet table for one view. The header row comes from the first
        /// three grid column headers in 12-point type, followed by one 10-point row per matching
        /// grid row with name, value and an empty swatch cell.
        /// </summary>
        private Table TableOfResultsInPDFForView(PDF pdf, ViewType v) {
            Cell cell;
            var lines = new List<List<Cell>>();
            var headerRow = new List<Cell>();
            var textFont = new PDFjet.NET.Font(pdf, "KozMinProVI-Regular");
            textFont.SetSize(12f);
            var cellFont = new PDFjet.NET.Font(pdf, "KozMinProVI-Regular");
            cellFont.SetSize(10f);
            cell = new Cell(textFont, this.resultDataGridView.Columns[0].HeaderText);
            cell.SetTopPadding(5f);
            cell.SetBottomPadding(5f);
            headerRow.Add(cell);
            cell = new Cell(textFont, this.resultDataGridView.Columns[1].HeaderText);
            cell.SetTopPadding(5f);
            cell.SetBottomPadding(5f);
            headerRow.Add(cell);
            cell = new Cell(textFont, this.resultDataGridView.Columns[2].HeaderText);
            cell.SetTopPadding(5f);
            cell.SetBottomPadding(5f);
            headerRow.Add(cell);
            lines.Add(headerRow);
            for (var i = 0; i < this.resultDataGridView.RowCount; i++) {
                var viewType = (ViewType) Enum.Parse(typeof(ViewType), (string) this.resultDataGridView.Rows[i].Cells[6].Value, true);
                if (viewType == v) {
                    var name = (string) this.resultDataGridView.Rows[i].Cells[0].Value;
                    var value = (string) this.resultDataGridView.Rows[i].Cells[1].Value;
                    var backColor = this.resultDataGridView.Rows[i].Cells[2].Style.BackColor;
                    var partIndex = int.Parse((string) this.resultDataGridView.Rows[i].Cells[3].Value);
                    var resultType = int.Parse((string) this.resultDataGridView.Rows[i].Cells[4].Value);
                    var resultId = int.Parse((string) this.resultDataGridView.Rows[i].Cells[5].Value);
                    var row = new List<Cell>();
                    cell = new Cell(cellFont, name);
                    cell.SetTopPadding(5f);
                    cell.SetBottomPadding(5f);
                    row.Add(cell);
                    cell = new Cell(cellFont, value);
                    cell.SetTopPadding(5f);
                    cell.SetBottomPadding(5f);
                    row.Add(cell);
                    cell = new Cell(cellFont, "");
                    cell.SetTopPadding(5f);
                    cell.SetBottomPadding(5f);
                    // ToArgb packs the grid swatch color into the single int that SetBgColor
                    // takes; with empty text, only the color shows in this cell.
                    cell.SetBgColor(backColor.ToArgb());
                    row.Add(cell);
                    lines.Add(row);
                }
            }
            var table = new Table();
            // DATA_HAS_1_HEADER_ROWS treats the first entry of lines as the header, which is why
            // headerRow is added before any data row.
            table.SetData(lines, Table.DATA_HAS_1_HEADER_ROWS);
            table.AutoAdjustColumnWidths();
            return table;
        }

        /// <summary>
        /// Works like TableOfResultsInPDFForView except that the scan starts at grid row startrow,
        /// so earlier rows of the view are left out. With startrow 0 both methods give the same
        /// table. startrow is a grid index, not a count of this view's rows.
        /// </summary>
        private Table TableOfResultsInPDFForViewFromStartRow(PDF pdf, ViewType v, int startrow) {
            Cell cell;
            var lines = new List<List<Cell>>();
            var headerRow = new List<Cell>();
            var textFont = new PDFjet.NET.Font(pdf, "KozMinProVI-Regular");
            textFont.SetSize(12f);
            var cellFont = new PDFjet.NET.Font(pdf, "KozMinProVI-Regular");
            cellFont.SetSize(10f);
            cell = new Cell(textFont, this.resultDataGridView.Columns[0].HeaderText);
            cell.SetTopPadding(5f);
            cell.SetBottomPadding(5f);
            headerRow.Add(cell);
            cell = new Cell(textFont, this.resultDataGridView.Columns[1].HeaderText);
            cell.SetTopPadding(5f);
            cell.SetBottomPadding(5f);
            headerRow.Add(cell);
            cell = new Cell(textFont, this.resultDataGridView.Columns[2].HeaderText);
            cell.SetTopPadding(5f);
            cell.SetBottomPadding(5f);
            headerRow.Add(cell);
            lines.Add(headerRow);
            for (var i = startrow; i < this.resultDataGridView.RowCount; i++) {
                var viewType = (ViewType) Enum.Parse(typeof(ViewType), (string) this.resultDataGridView.Rows[i].Cells[6].Value, true);
                if (viewType == v) {
                    var name = (string) this.resultDataGridView.Rows[i].Cells[0].Value;
                    var value = (string) this.resultDataGridView.Rows[i].Cells[1].Value;
                    var backColor = this.resultDataGridView.Rows[i].Cells[2].Style.BackColor;
                    var partIndex = int.Parse((string) this.resultDataGridView.Rows[i].Cells[3].Value);
                    var resultType = int.Parse((string) this.resultDataGridView.Rows[i].Cells[4].Value);
                    var resultId = int.Parse((string) this.resultDataGridView.Rows[i].Cells[5].Value);
                    var row = new List<Cell>();
                    cell = new Cell(cellFont, name);
                    cell.SetTopPadding(5f);
                    cell.SetBottomPadding(5f);
                    row.Add(cell);
                    cell = new Cell(cellFont, value);
                    cell.SetTopPadding(5f);
                    cell.SetBottomPadding(5f);
                    row.Add(cell);
                    cell = new Cell(cellFont, "");
                    cell.SetTopPadding(5f);
                    cell.SetBottomPadding(5f);
                    cell.SetBgColor(backColor.ToArgb());
                    row.Add(cell);
                    lines.Add(row);
                }
            }
            var table = new Table();
            table.SetData(lines, Table.DATA_HAS_1_HEADER_ROWS);
            table.AutoAdjustColumnWidths();
            return table;
        }

        /// <summary>
        /// Returns how many grid rows are tagged with the view, and through Fifthteen returns the
        /// grid index of the 15th such row. For example, if the view's rows sit at indices 0, 2, 4
        /// and so on, the 15th is at 28, so Fifthteen becomes 28.
        /// </summary>
        private int NumberOfRowForView(ViewType v, ref int Fifthteen) {
            // Fifthteen is reset first so a caller's earlier value never comes back. 0 can only
            // mean fewer than 15 matches, because the 15th match sits at index 14 or later.
            Fifthteen = 0;
            var count = 0;
            var row = 0;
            while (true) {
                if (row >= this.resultDataGridView.RowCount) {
                    return count;
                }
                var viewType = (ViewType) Enum.Parse(typeof(ViewType), (string) this.resultDataGridView.Rows[row].Cells[6].Value, true);
                if (viewType == v) {
                    count++;
                    // Only the exact 15th match is recorded; later matches leave Fifthteen
                    // unchanged.
                    if (count == 15) {
                        Fifthteen = row;
                    }
                }
                row++;
            }
        }

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing) {
            // When disposing is false, only the base class cleanup runs and components is left
            // alone.
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
