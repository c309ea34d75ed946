// Stand-in for PDFjet.NET's Table: rows of cells laid out in columns as wide as their widest
// text, with borders and cell colours, drawn by PDFsharp.
using System;
using System.Collections.Generic;
using PdfSharp.Drawing;

namespace PDFjet.NET {
    public class Table {
        public static int DATA_HAS_1_HEADER_ROWS = 1;
        private const float bottomMargin = 30f;
        private List<List<Cell>> rows = new List<List<Cell>>();
        private float[] columnWidths = new float[0];
        private float x;
        private float y;

        /// <summary>Takes the rows, header rows first; with no page break they are drawn like the others.</summary>
        public void SetData(List<List<Cell>> tableData, int numberOfHeaderRows) {
            rows = tableData;
        }

        /// <summary>Makes each column as wide as its widest text and side padding.</summary>
        public void AutoAdjustColumnWidths() {
            columnWidths = new float[0];
            XGraphics measure = XGraphics.CreateMeasureContext(new XSize(1000, 1000), XGraphicsUnit.Point, XPageDirection.Downwards);
            foreach (List<Cell> row in rows) {
                if (row.Count > columnWidths.Length) {
                    Array.Resize(ref columnWidths, row.Count);
                }
                for (int i = 0; i < row.Count; i++) {
                    float w = (float) measure.MeasureString(row[i].text, row[i].font.ToXFont()).Width + 2 * Cell.sidePadding;
                    columnWidths[i] = Math.Max(columnWidths[i], w);
                }
            }
        }

        public void SetLocation(float x, float y) {
            this.x = x;
            this.y = y;
        }

        public float GetWidth() {
            float width = 0f;
            foreach (float w in columnWidths) {
                width += w;
            }
            return width;
        }

        /// <summary>Draws the rows that fit between the table's location and the page's bottom margin.</summary>
        public void DrawOn(Page page) {
            using (XGraphics graphics = page.Graphics()) {
                float top = y;
                foreach (List<Cell> row in rows) {
                    float height = 0f;
                    foreach (Cell cell in row) {
                        height = Math.Max(height, (float) cell.font.ToXFont().GetHeight() + cell.topPadding + cell.bottomPadding);
                    }
                    if (top + height > page.height - bottomMargin) {
                        break;
                    }
                    float left = x;
                    for (int i = 0; i < row.Count; i++) {
                        Cell cell = row[i];
                        if (cell.bgColor.HasValue) {
                            graphics.DrawRectangle(new XSolidBrush(cell.bgColor.Value), left, top, columnWidths[i], height);
                        }
                        graphics.DrawRectangle(new XPen(XColors.Black, 0.5), left, top, columnWidths[i], height);
                        graphics.DrawString(cell.text, cell.font.ToXFont(), XBrushes.Black, left + Cell.sidePadding, top + cell.topPadding, XStringFormats.TopLeft);
                        left += columnWidths[i];
                    }
                    top += height;
                }
            }
        }
    }
}
