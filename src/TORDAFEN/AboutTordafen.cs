/*
 * Shows a fixed-size about box, centred on its parent, whose title, name label and button text
 * come from the TORDAFEN resources in the culture CultureClass holds, and whose version line is
 * read from the assembly at run time.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace TORDAFEN
{
    /// <summary>
    /// About dialog: the program name and the assembly's version. OK closes it.
    /// </summary>
    public class AboutTordafen : Form
    {
        private IContainer components = null;
        private Label nameLabel;
        private Label versionLabel;
        private Button okButton;

        // 表示用リソースマネージャ
        private ResourceManager rm = new ResourceManager("TORDAFEN.TORDAFEN", typeof(AboutTordafen).Assembly);

        public AboutTordafen()
        {
            InitializeComponent();
            this.Text = rm.GetString("String043", CultureClass.culture);          //バージョン情報
            this.nameLabel.Text = rm.GetString("String014", CultureClass.culture);    //アプリケーション名
            this.versionLabel.Text = "Ver. " + Assembly.GetExecutingAssembly().GetName().Version.ToString();
            this.okButton.Text = rm.GetString("String053", CultureClass.culture);     //OK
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
            this.versionLabel = new Label();
            this.okButton = new Button();
            this.SuspendLayout();
            // 
            // nameLabel
            // 
            this.nameLabel.AutoSize = true;
            this.nameLabel.Font = new Font("MS UI Gothic", 14F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(128)));
            this.nameLabel.Location = new Point(24, 20);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.TabIndex = 0;
            // 
            // versionLabel
            // 
            this.versionLabel.AutoSize = true;
            this.versionLabel.Location = new Point(26, 56);
            this.versionLabel.Name = "versionLabel";
            this.versionLabel.TabIndex = 1;
            // 
            // okButton
            // 
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Location = new Point(197, 90);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(75, 25);
            this.okButton.TabIndex = 2;
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // AboutTordafen
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(294, 130);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.versionLabel);
            this.Controls.Add(this.nameLabel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutTordafen";
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
