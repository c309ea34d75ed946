/*
 * Shows the statement rows in a six-column grid. The last column, the amount, is read-only and
 * recomputed from its row whenever another cell changes, and the label below shows the running
 * sum. Measured totals from the result file are listed beside the grid: area parts first, then
 * distance parts, each with the file's unit and a zero unit price. Rows go back to DeclarationList
 * only on OK, all at once, after every row has converted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace TORDAFEN
{
    /// <summary>
    /// Edits the construction statement (工事明細書): one row per work item with company, quantity,
    /// unit and unit price; the amount is quantity × unit price (WorkDeclarationClass.GetPrice).
    /// It starts from the given DeclarationClass, whose headers name the columns. A measured part
    /// total double-clicked in the list on the right is added as a row with its quantity and unit.
    /// OK hands the rows back in DeclarationList; Cancel leaves it unchanged.
    /// </summary>
    public class DeclarationForm : Form
    {
        private IContainer components = null;
        private DataGridView declarationDataGridView;
        private Label measuredLabel;
        private ListBox measuredListBox;
        private Label totalLabel;
        private Button okButton;
        private Button cancelButton;

        // 表示用リソースマネージャ
        private ResourceManager rm = new ResourceManager("TORDAFEN.TORDAFEN", typeof(DeclarationForm).Assembly);
        // 計測結果（部位ごとの合計）
        private List<WorkDeclarationClass> measuredItems = new List<WorkDeclarationClass>();

        public DeclarationClass DeclarationList;   //工事明細書

        public DeclarationForm(string title, MeasureResultFile resultFile, MeasureResultListClass measurements, DeclarationClass declaration, string pictureFileName, int menuType, SettingsClass settings)
        {
            InitializeComponent();
            this.Text = title;
            this.measuredLabel.Text = rm.GetString("String060", CultureClass.culture);   //計測結果
            this.okButton.Text = rm.GetString("String053", CultureClass.culture);        //OK
            this.cancelButton.Text = rm.GetString("String054", CultureClass.culture);    //キャンセル

            DeclarationList = declaration;
            // The six headers label the columns in the order addRow fills them and rowToItem reads
            // them.
            string[] headers = { declaration.WorkHeader, declaration.CompanyHeader, declaration.AreaHeader, declaration.UnitHeader, declaration.PriceXUnitHeader, declaration.PriceHeader };
            for (int i = 0; i < headers.Length; i++)
            {
                declarationDataGridView.Columns[i].HeaderText = headers[i];
            }
            foreach (WorkDeclarationClass item in declaration.Items)
            {
                addRow(item);
            }

            foreach (MeasureResultPartAreaData a in resultFile.areaResultList)
            {
                // A zero unit price means an added row first shows an amount of 0; typing 3000 as
                // the price of a 12.5 quantity then gives 37500 through the CellValueChanged
                // handler.
                measuredItems.Add(new WorkDeclarationClass(a.partName, "", a.totalAreaValue, resultFile.areaUnit, 0));
            }
            foreach (MeasureResultPartDistanceData d in resultFile.distanceResultList)
            {
                measuredItems.Add(new WorkDeclarationClass(d.partName, "", d.totalDistanceValue, resultFile.distanceUnit, 0));
            }
            // Entries are added in measuredItems order, so a list index picks the matching item.
            // For example, two area parts and one distance part give indices 0-1 for areas and 2
            // for the distance.
            foreach (WorkDeclarationClass m in measuredItems)
            {
                measuredListBox.Items.Add(m.Name + "  " + m.Area.ToString("F2") + " " + m.Unit);
            }
            showTotal();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.declarationDataGridView = new DataGridView();
            this.measuredLabel = new Label();
            this.measuredListBox = new ListBox();
            this.totalLabel = new Label();
            this.okButton = new Button();
            this.cancelButton = new Button();
            ((ISupportInitialize)(this.declarationDataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // declarationDataGridView
            // 
            this.declarationDataGridView.ColumnCount = 6;
            this.declarationDataGridView.Columns[5].ReadOnly = true;
            this.declarationDataGridView.Location = new Point(12, 12);
            this.declarationDataGridView.Name = "declarationDataGridView";
            this.declarationDataGridView.Size = new Size(620, 260);
            this.declarationDataGridView.TabIndex = 0;
            this.declarationDataGridView.CellValueChanged += new DataGridViewCellEventHandler(this.declarationDataGridView_CellValueChanged);
            // 
            // measuredLabel
            // 
            this.measuredLabel.AutoSize = true;
            this.measuredLabel.Location = new Point(644, 12);
            this.measuredLabel.Name = "measuredLabel";
            this.measuredLabel.TabIndex = 1;
            // 
            // measuredListBox
            // 
            this.measuredListBox.Location = new Point(644, 32);
            this.measuredListBox.Name = "measuredListBox";
            this.measuredListBox.Size = new Size(200, 238);
            this.measuredListBox.TabIndex = 2;
            this.measuredListBox.DoubleClick += new EventHandler(this.measuredListBox_DoubleClick);
            // 
            // totalLabel
            // 
            this.totalLabel.AutoSize = true;
            this.totalLabel.Font = new Font("MS UI Gothic", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            this.totalLabel.Location = new Point(12, 284);
            this.totalLabel.Name = "totalLabel";
            this.totalLabel.TabIndex = 3;
            // 
            // okButton
            // 
            this.okButton.Location = new Point(688, 284);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(75, 25);
            this.okButton.TabIndex = 4;
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(769, 284);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(75, 25);
            this.cancelButton.TabIndex = 5;
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // DeclarationForm
            // 
            this.CancelButton = this.cancelButton;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(856, 322);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.totalLabel);
            this.Controls.Add(this.measuredListBox);
            this.Controls.Add(this.measuredLabel);
            this.Controls.Add(this.declarationDataGridView);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DeclarationForm";
            this.StartPosition = FormStartPosition.CenterParent;
            ((ISupportInitialize)(this.declarationDataGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        //一行を表に追加（金額 = 数量 × 単価）
        private void addRow(WorkDeclarationClass item)
        {
            declarationDataGridView.Rows.Add(item.Name, item.Company, item.Area, item.Unit, item.PriceXUnit, item.GetPrice());
        }

        //表の一行を工事品名に変換（列0-4 = 品名, メーカー, 数量, 単位, 単価）。数値でなければFormatException
        private WorkDeclarationClass rowToItem(DataGridViewRow row)
        {
            WorkDeclarationClass item = new WorkDeclarationClass();
            // Only columns 0-4 are read, so the amount is never written back. Convert.ToString
            // turns an empty cell's null into an empty string before SetValueToAttribute sees it.
            for (int c = 0; c < 5; c++)
            {
                item.SetValueToAttribute(c, Convert.ToString(row.Cells[c].Value));
            }
            return item;
        }

        //合計金額を表示
        private void showTotal()
        {
            double total = 0;
            foreach (DataGridViewRow row in declarationDataGridView.Rows)
            {
                // Only cells holding a double add to the total; a null left by a failed conversion
                // counts as nothing.
                if (row.Cells[5].Value is double)
                {
                    total += (double)row.Cells[5].Value;
                }
            }
            totalLabel.Text = DeclarationList.TotalHeader + "  " + total.ToString();
        }

        //数量・単価が変わったら金額を計算し直す
        private void declarationDataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Header events carry row index -1. Skipping column 5 stops the write to the amount
            // cell below from re-entering this handler.
            if (e.RowIndex < 0 || e.ColumnIndex == 5)
            {
                return;
            }
            DataGridViewRow row = declarationDataGridView.Rows[e.RowIndex];
            try
            {
                row.Cells[5].Value = rowToItem(row).GetPrice();
            }
            catch (FormatException)
            {
                // A non-numeric quantity or price blanks the amount instead of raising, so editing
                // can go on; okButton_Click does the strict check.
                row.Cells[5].Value = null;
            }
            showTotal();
        }

        //計測結果をダブルクリック：その数量と単位で一行追加
        private void measuredListBox_DoubleClick(object sender, EventArgs e)
        {
            if (measuredListBox.SelectedIndex >= 0)
            {
                // Each double-click appends a new row, so the same measured total can be added
                // more than once.
                addRow(measuredItems[measuredListBox.SelectedIndex]);
                showTotal();
            }
        }

        //[OK]ボタン：表の行を工事明細書に戻す。数量・単価が数値でなければ受け付けない
        private void okButton_Click(object sender, EventArgs e)
        {
            List<WorkDeclarationClass> items = new List<WorkDeclarationClass>();
            foreach (DataGridViewRow row in declarationDataGridView.Rows)
            {
                // The grid's blank entry row is not part of the statement.
                if (row.IsNewRow)
                {
                    continue;
                }
                // The first row that fails stops the save with a warning. Items is replaced only
                // after every row has converted, so a refusal leaves the old items in place.
                try
                {
                    items.Add(rowToItem(row));
                }
                catch (FormatException)
                {
                    MessageBox.Show(rm.GetString("String048", CultureClass.culture), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);   //数値を入力してください
                    return;
                }
            }
            DeclarationList.Items = items;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
