/*
 * Shows each row of a caller-supplied DataTable as "name  (angle°)". On OK or a double-click it
 * copies the chosen row's column 0 as the name and converts column 1 to a double. List positions
 * follow Rows order, so SelectedIndex doubles as the row index. The first entry is preselected so
 * OK works at once.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;

namespace TORDAFEN
{
    /// <summary>
    /// Lists the roof pitches of RoofAngleData.xml's first table (column 0 the name, column 1 the
    /// angle in degrees). After OK the caller reads selectedAngleName and selectedAngleValue.
    /// </summary>
    public class CalcRoofSettingDialog : Form
    {
        private IContainer components = null;
        private Label titleLabel;
        private ListBox angleListBox;
        private Button okButton;
        private Button cancelButton;

        // 表示用リソースマネージャ
        private ResourceManager rm = new ResourceManager("TORDAFEN.TORDAFEN", typeof(CalcRoofSettingDialog).Assembly);
        // 勾配データ
        private DataTable angleTable;

        public string selectedAngleName = "";   //選択された勾配の名前
        public double selectedAngleValue;       //選択された勾配の角度（度）

        public CalcRoofSettingDialog(DataTable roofAngleTable)
        {
            InitializeComponent();
            this.Text = rm.GetString("String014", CultureClass.culture);
            this.titleLabel.Text = rm.GetString("String051", CultureClass.culture);   //屋根勾配を選択してください
            this.okButton.Text = rm.GetString("String053", CultureClass.culture);     //OK
            this.cancelButton.Text = rm.GetString("String054", CultureClass.culture); //キャンセル

            // The table is kept so okButton_Click can read the row behind the selected entry.
            angleTable = roofAngleTable;
            foreach (DataRow row in angleTable.Rows)
            {
                angleListBox.Items.Add(row[0].ToString() + "  (" + row[1].ToString() + "°)");
            }
            if (angleListBox.Items.Count > 0)
            {
                angleListBox.SelectedIndex = 0;
            }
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
            this.titleLabel = new Label();
            this.angleListBox = new ListBox();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.SuspendLayout();
            // 
            // titleLabel
            // 
            this.titleLabel.AutoSize = true;
            this.titleLabel.Location = new Point(20, 14);
            this.titleLabel.Name = "titleLabel";
            this.titleLabel.TabIndex = 0;
            // 
            // angleListBox
            // 
            this.angleListBox.Location = new Point(20, 36);
            this.angleListBox.Name = "angleListBox";
            this.angleListBox.Size = new Size(200, 199);
            this.angleListBox.TabIndex = 1;
            this.angleListBox.DoubleClick += new EventHandler(this.okButton_Click);
            // 
            // okButton
            // 
            this.okButton.Location = new Point(64, 248);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(75, 25);
            this.okButton.TabIndex = 2;
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(145, 248);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(75, 25);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // CalcRoofSettingDialog
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(240, 288);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.angleListBox);
            this.Controls.Add(this.titleLabel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CalcRoofSettingDialog";
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        //[OK]ボタン：選択行の名前と角度を返す
        private void okButton_Click(object sender, EventArgs e)
        {
            // Nothing is selected when the table was empty, so OK and double-click then do nothing
            // and the dialog stays open.
            if (angleListBox.SelectedIndex < 0)
            {
                return;
            }
            DataRow row = angleTable.Rows[angleListBox.SelectedIndex];
            selectedAngleName = row[0].ToString();
            // Invariant culture makes a string such as "4.5" read as 4.5 whatever the user's
            // number format; a value that can't be converted throws here.
            selectedAngleValue = Convert.ToDouble(row[1], CultureInfo.InvariantCulture);
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
