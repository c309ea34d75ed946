/*
 * Lets the user type the real width and height of the MeasureObject set in Fig before the dialog
 * is shown. On load, an object that already has dimensions gets them written into the two boxes
 * for editing. OK parses both values, hands them to Fig.SetDimensions and only then closes with
 * OK. The form is placed manually rather than centred.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace TORDAFEN
{
    /// <summary>
    /// Asks for the real width and height of the reference object Fig. OK sets them on Fig with
    /// SetDimensions and returns DialogResult.OK; an empty or non-numeric field is refused and the
    /// dialog stays open. Cancel leaves Fig as it was.
    /// </summary>
    public class DimensionForm : Form
    {
        private IContainer components = null;
        private Label titleLabel;
        private Label widthLabel;
        private TextBox widthTextBox;
        private Label heightLabel;
        private TextBox heightTextBox;
        private Button okButton;
        private Button cancelButton;

        // 表示用リソースマネージャ
        private ResourceManager rm = new ResourceManager("TORDAFEN.TORDAFEN", typeof(DimensionForm).Assembly);

        public MeasureObject Fig;   //寸法を設定する基準オブジェクト

        public DimensionForm()
        {
            InitializeComponent();
            this.Text = rm.GetString("String014", CultureClass.culture);
            this.titleLabel.Text = rm.GetString("String046", CultureClass.culture);   //基準寸法
            this.widthLabel.Text = rm.GetString("String049", CultureClass.culture);   //横
            this.heightLabel.Text = rm.GetString("String050", CultureClass.culture);  //縦
            this.okButton.Text = rm.GetString("String053", CultureClass.culture);     //OK
            this.cancelButton.Text = rm.GetString("String054", CultureClass.culture); //キャンセル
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
            this.widthLabel = new Label();
            this.widthTextBox = new TextBox();
            this.heightLabel = new Label();
            this.heightTextBox = new TextBox();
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
            // widthLabel
            // 
            this.widthLabel.AutoSize = true;
            this.widthLabel.Location = new Point(20, 43);
            this.widthLabel.Name = "widthLabel";
            this.widthLabel.TabIndex = 1;
            // 
            // widthTextBox
            // 
            this.widthTextBox.Location = new Point(90, 40);
            this.widthTextBox.Name = "widthTextBox";
            this.widthTextBox.Size = new Size(100, 20);
            this.widthTextBox.TabIndex = 2;
            // 
            // heightLabel
            // 
            this.heightLabel.AutoSize = true;
            this.heightLabel.Location = new Point(20, 73);
            this.heightLabel.Name = "heightLabel";
            this.heightLabel.TabIndex = 3;
            // 
            // heightTextBox
            // 
            this.heightTextBox.Location = new Point(90, 70);
            this.heightTextBox.Name = "heightTextBox";
            this.heightTextBox.Size = new Size(100, 20);
            this.heightTextBox.TabIndex = 4;
            // 
            // okButton
            // 
            this.okButton.Location = new Point(34, 106);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(75, 25);
            this.okButton.TabIndex = 5;
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(115, 106);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(75, 25);
            this.cancelButton.TabIndex = 6;
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // DimensionForm
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(214, 146);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.heightTextBox);
            this.Controls.Add(this.heightLabel);
            this.Controls.Add(this.widthTextBox);
            this.Controls.Add(this.widthLabel);
            this.Controls.Add(this.titleLabel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DimensionForm";
            this.StartPosition = FormStartPosition.Manual;
            this.Load += new EventHandler(this.DimensionForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        //既に寸法のあるオブジェクトなら、その値を表示する（基準寸法の変更）
        private void DimensionForm_Load(object sender, EventArgs e)
        {
            if (Fig != null && Fig.HasDimentions)
            {
                // Values are written with the current culture, the same culture okButton_Click
                // parses with.
                widthTextBox.Text = Fig.Width.ToString();
                heightTextBox.Text = Fig.Height.ToString();
            }
        }

        //[OK]ボタン：数値でなければ受け付けない
        private void okButton_Click(object sender, EventArgs e)
        {
            float width, height;
            // Both boxes must parse as floats in the thread's current culture, and an empty box
            // fails. The check short-circuits, so height is not read when width fails. Zero and
            // negative values pass this check.
            if (!float.TryParse(widthTextBox.Text, out width) || !float.TryParse(heightTextBox.Text, out height))
            {
                MessageBox.Show(rm.GetString("String048", CultureClass.culture), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);   //幅と高さに数値を入力してください
                return;
            }
            // Fig changes only here, after both numbers have parsed, so Cancel or a refused entry
            // leaves it untouched.
            Fig.SetDimensions(width, height);
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
