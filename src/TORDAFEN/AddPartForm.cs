/*
 * Collects a part name and a display colour in a modal dialog. The colour button runs the system
 * colour picker and shows the choice in a read-only text box used as a swatch. OK checks the name
 * before setting DialogResult itself, while Cancel closes through its preset DialogResult.
 * selectedColor already holds any colour picked before Cancel, so callers should read the fields
 * only after OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace TORDAFEN
{
    /// <summary>
    /// Asks for the name and colour of a new building part. After OK the caller reads newName and
    /// selectedColor; an empty name is refused and the dialog stays open.
    /// </summary>
    public class AddPartForm : Form
    {
        private IContainer components = null;
        private Label nameLabel;
        private TextBox nameTextBox;
        private Label colorLabel;
        private TextBox colorTextBox;
        private Button colorChangeButton;
        private ColorDialog colorDialog1;
        private Button okButton;
        private Button cancelButton;

        // 表示用リソースマネージャ
        private ResourceManager rm = new ResourceManager("TORDAFEN.TORDAFEN", typeof(AddPartForm).Assembly);

        public string newName = "";                 //新しい部位名
        public Color selectedColor = Color.Red;     //新しい部位の表示色

        public AddPartForm()
        {
            InitializeComponent();
            // The swatch starts at the field's initial red; a colour the caller assigns later is
            // what the picker opens on, but the swatch is repainted only when a colour is picked.
            this.colorTextBox.BackColor = selectedColor;
            this.Text = rm.GetString("String087", CultureClass.culture);              //部位追加
            this.nameLabel.Text = rm.GetString("String127", CultureClass.culture);    //部位名
            this.colorLabel.Text = rm.GetString("String084", CultureClass.culture);   //色
            this.colorChangeButton.Text = rm.GetString("String143", CultureClass.culture);    //色変更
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
            this.nameLabel = new Label();
            this.nameTextBox = new TextBox();
            this.colorLabel = new Label();
            this.colorTextBox = new TextBox();
            this.colorChangeButton = new Button();
            this.colorDialog1 = new ColorDialog();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.SuspendLayout();
            // 
            // nameLabel
            // 
            this.nameLabel.AutoSize = true;
            this.nameLabel.Location = new Point(20, 23);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.TabIndex = 0;
            // 
            // nameTextBox
            // 
            this.nameTextBox.Location = new Point(100, 20);
            this.nameTextBox.Name = "nameTextBox";
            this.nameTextBox.Size = new Size(160, 20);
            this.nameTextBox.TabIndex = 1;
            // 
            // colorLabel
            // 
            this.colorLabel.AutoSize = true;
            this.colorLabel.Location = new Point(20, 59);
            this.colorLabel.Name = "colorLabel";
            this.colorLabel.TabIndex = 2;
            // 
            // colorTextBox
            // 
            this.colorTextBox.Location = new Point(100, 56);
            this.colorTextBox.Name = "colorTextBox";
            this.colorTextBox.ReadOnly = true;
            this.colorTextBox.Size = new Size(36, 20);
            this.colorTextBox.TabStop = false;
            // 
            // colorChangeButton
            // 
            this.colorChangeButton.Location = new Point(150, 53);
            this.colorChangeButton.Name = "colorChangeButton";
            this.colorChangeButton.Size = new Size(110, 25);
            this.colorChangeButton.TabIndex = 3;
            this.colorChangeButton.UseVisualStyleBackColor = true;
            this.colorChangeButton.Click += new EventHandler(this.colorChangeButton_Click);
            // 
            // okButton
            // 
            this.okButton.Location = new Point(104, 100);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(75, 25);
            this.okButton.TabIndex = 4;
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(185, 100);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(75, 25);
            this.cancelButton.TabIndex = 5;
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // AddPartForm
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(284, 140);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.colorChangeButton);
            this.Controls.Add(this.colorTextBox);
            this.Controls.Add(this.colorLabel);
            this.Controls.Add(this.nameTextBox);
            this.Controls.Add(this.nameLabel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddPartForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        //[色変更]ボタン：色選択ダイアログを表示
        private void colorChangeButton_Click(object sender, EventArgs e)
        {
            // Seeding the picker with the current colour means a picker closed with Cancel leaves
            // selectedColor and the swatch as they were.
            colorDialog1.Color = selectedColor;
            if (colorDialog1.ShowDialog() == DialogResult.OK)
            {
                selectedColor = colorDialog1.Color;
                colorTextBox.BackColor = selectedColor;
            }
        }

        //[OK]ボタン：名前が空なら受け付けない
        private void okButton_Click(object sender, EventArgs e)
        {
            // Only a zero-length name is refused; a name of spaces passes. okButton has no preset
            // DialogResult, so returning here keeps the form open, and Enter goes through this
            // check too because okButton is the AcceptButton.
            if (nameTextBox.Text.Length == 0)
            {
                MessageBox.Show(rm.GetString("String097", CultureClass.culture));   //名前を記入してください
                return;
            }
            newName = nameTextBox.Text;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
