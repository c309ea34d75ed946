/*
 * Asks a three-way question whose buttons carry DialogResult values, so a click closes the modal
 * form and returns Yes, No or Cancel. The public constructor asks the drawing question. The
 * protected one takes any question's resource key, letting a subclass reuse the layout. All texts
 * come from the TORDAFEN resources in CultureClass.culture.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace TORDAFEN
{
    /// <summary>
    /// Asks whether the drawing shows the roof from the side (立, DialogResult.Yes) or from above
    /// (伏, DialogResult.No). Cancel or the close box gives DialogResult.Cancel.
    /// </summary>
    public class roofTopSideSelectDrawing : Form
    {
        private IContainer components = null;
        private Label questionLabel;
        private Button sideButton;
        private Button topButton;
        private Button cancelButton;

        // 表示用リソースマネージャ
        private ResourceManager rm = new ResourceManager("TORDAFEN.TORDAFEN", typeof(roofTopSideSelectDrawing).Assembly);

        public roofTopSideSelectDrawing() : this("String052")   //図面は横から(立)か上から(伏)か
        {
        }

        // questionKey: 質問文のリソースキー（図面用と写真用）
        protected roofTopSideSelectDrawing(string questionKey)
        {
            // The controls are created here and are null until then, so the resource texts can
            // only be set afterwards.
            InitializeComponent();
            this.Text = rm.GetString("String014", CultureClass.culture);
            // If the key is missing, ResourceManager.GetString returns null and the label shows
            // nothing.
            this.questionLabel.Text = rm.GetString(questionKey, CultureClass.culture);
            this.sideButton.Text = rm.GetString("String056", CultureClass.culture);   //横から(立)
            this.topButton.Text = rm.GetString("String058", CultureClass.culture);    //上から(伏)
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
            this.questionLabel = new Label();
            this.sideButton = new Button();
            this.topButton = new Button();
            this.cancelButton = new Button();
            this.SuspendLayout();
            // 
            // questionLabel
            // 
            this.questionLabel.Location = new Point(20, 16);
            this.questionLabel.Name = "questionLabel";
            this.questionLabel.Size = new Size(330, 44);
            this.questionLabel.TabIndex = 0;
            // 
            // sideButton
            // 
            this.sideButton.DialogResult = DialogResult.Yes;
            this.sideButton.Location = new Point(20, 70);
            this.sideButton.Name = "sideButton";
            this.sideButton.Size = new Size(110, 25);
            this.sideButton.TabIndex = 1;
            this.sideButton.UseVisualStyleBackColor = true;
            // 
            // topButton
            // 
            this.topButton.DialogResult = DialogResult.No;
            this.topButton.Location = new Point(140, 70);
            this.topButton.Name = "topButton";
            this.topButton.Size = new Size(110, 25);
            this.topButton.TabIndex = 2;
            this.topButton.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(270, 70);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(80, 25);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // roofTopSideSelectDrawing
            // 
            this.CancelButton = this.cancelButton;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(370, 110);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.topButton);
            this.Controls.Add(this.sideButton);
            this.Controls.Add(this.questionLabel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "roofTopSideSelectDrawing";
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
