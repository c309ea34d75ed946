/*
 * Lets the user choose one image for each of four directions and hands the chosen ones back
 * through public fields. A caller may set NImage, SImage, EImage and WImage before the form first
 * shows, because the Load handler copies any non-null one into its box. Clicking a box loads a
 * raster file or an image taken from a PDF, marks that direction as changed and passes oversized
 * results to Utils.ResizeImage. OK copies only the changed images back into the fields and sets
 * DialogResult to OK, while Cancel just closes.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using PdfiumViewer;
using System.Resources;
using System.Reflection;

namespace TORDAFEN
{
    public class createNSEWForm : Form
    {
        private System.ComponentModel.IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private PictureBox pictureBoxE;
        private PictureBox pictureBoxW;
        private PictureBox pictureBoxS;
        private PictureBox pictureBoxN;
        private Button buttonOK;
        private Button buttonCancel;
        /// <summary>
        /// These fields carry data both in and out: the Load handler reads them to fill the boxes,
        /// and the OK handler overwrites them with copies of the boxes' images for each direction
        /// whose flag is set.
        /// </summary>
        public Bitmap NImage;
        public Bitmap SImage;
        public Bitmap EImage;
        public Bitmap WImage;
        /// <summary>
        /// A click handler sets its flag only after an image has loaded, so on OK an unchanged
        /// direction leaves its Bitmap field as it was.
        /// </summary>
        public bool NImageChanged;
        public bool SImageChanged;
        public bool EImageChanged;
        public bool WImageChanged;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// Builds a horizontal SplitContainer whose top panel holds a 2x2 table, with E and W on
        /// the top row and S and N below it, and whose bottom panel holds OK and Cancel.
        /// SplitterDistance 486 matches the table height, which leaves 85 of the 571 client pixels
        /// for the buttons.
        /// </summary>
        void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.pictureBoxE = new System.Windows.Forms.PictureBox();
            this.pictureBoxW = new System.Windows.Forms.PictureBox();
            this.pictureBoxS = new System.Windows.Forms.PictureBox();
            this.pictureBoxN = new System.Windows.Forms.PictureBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxE)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxW)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxS)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxN)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.pictureBoxE, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.pictureBoxW, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.pictureBoxS, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.pictureBoxN, 1, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(475, 486);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // pictureBoxE
            // 
            this.pictureBoxE.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBoxE.Image = global::TORDAFEN.Properties.Resources.icon_e;
            this.pictureBoxE.InitialImage = null;
            this.pictureBoxE.Location = new System.Drawing.Point(3, 3);
            this.pictureBoxE.Name = "pictureBoxE";
            this.pictureBoxE.Size = new System.Drawing.Size(231, 237);
            this.pictureBoxE.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBoxE.TabIndex = 0;
            this.pictureBoxE.TabStop = false;
            this.pictureBoxE.Click += new System.EventHandler(this.pictureBoxE_Click);
            // 
            // pictureBoxW
            // 
            this.pictureBoxW.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBoxW.Image = global::TORDAFEN.Properties.Resources.icon_w;
            this.pictureBoxW.InitialImage = null;
            this.pictureBoxW.Location = new System.Drawing.Point(240, 3);
            this.pictureBoxW.Name = "pictureBoxW";
            this.pictureBoxW.Size = new System.Drawing.Size(232, 237);
            this.pictureBoxW.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBoxW.TabIndex = 1;
            this.pictureBoxW.TabStop = false;
            this.pictureBoxW.Click += new System.EventHandler(this.pictureBoxW_Click);
            // 
            // pictureBoxS
            // 
            this.pictureBoxS.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBoxS.Image = global::TORDAFEN.Properties.Resources.icon_s;
            this.pictureBoxS.InitialImage = null;
            this.pictureBoxS.Location = new System.Drawing.Point(3, 246);
            this.pictureBoxS.Name = "pictureBoxS";
            this.pictureBoxS.Size = new System.Drawing.Size(231, 237);
            this.pictureBoxS.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBoxS.TabIndex = 2;
            this.pictureBoxS.TabStop = false;
            this.pictureBoxS.Click += new System.EventHandler(this.pictureBoxS_Click);
            // 
            // pictureBoxN
            // 
            this.pictureBoxN.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBoxN.Image = global::TORDAFEN.Properties.Resources.icon_n;
            this.pictureBoxN.InitialImage = null;
            this.pictureBoxN.Location = new System.Drawing.Point(240, 246);
            this.pictureBoxN.Name = "pictureBoxN";
            this.pictureBoxN.Size = new System.Drawing.Size(232, 237);
            this.pictureBoxN.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBoxN.TabIndex = 3;
            this.pictureBoxN.TabStop = false;
            this.pictureBoxN.Click += new System.EventHandler(this.pictureBoxN_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.Location = new System.Drawing.Point(60, 23);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(114, 33);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.Location = new System.Drawing.Point(280, 23);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(112, 33);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.tableLayoutPanel1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.buttonOK);
            this.splitContainer1.Panel2.Controls.Add(this.buttonCancel);
            this.splitContainer1.Size = new System.Drawing.Size(475, 571);
            this.splitContainer1.SplitterDistance = 486;
            this.splitContainer1.TabIndex = 3;
            // 
            // createNSEWForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(475, 571);
            this.Controls.Add(this.splitContainer1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "createNSEWForm";
            this.Text = "Create NSEW Views";
            this.Load += new System.EventHandler(this.createNSEWForm_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxE)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxW)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxS)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxN)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        private SplitContainer splitContainer1;
        /// <summary>
        /// Target size passed to Utils.ResizeImage when a loaded image is wider than 2048 or taller
        /// than 1536 pixels.
        /// </summary>
        private Size ChangeSize = new Size(1280, 960);
        /// <summary>
        /// The title, Cancel caption, dialog titles and error texts are read from this resource
        /// set, looked up with CultureClass.culture.
        /// </summary>
        private ResourceManager rm = new ResourceManager("TORDAFEN.TORDAFEN", typeof(StandardForm).Assembly);
        /// <summary>
        /// The boxes keep the designer's resource icons unless the Load handler replaces them. The
        /// title joins two resource strings.
        /// </summary>
        public createNSEWForm()
        {
            InitializeComponent();
            this.Text = rm.GetString("String114", CultureClass.culture) + rm.GetString("String213", CultureClass.culture);
            this.buttonCancel.Text = rm.GetString("String054", CultureClass.culture);
        }
        /// <summary>
        /// Shows the given bitmaps at once, but the Load handler can still replace any of them if
        /// the matching public field is non-null when the form first shows.
        /// </summary>
        public createNSEWForm(Bitmap N,Bitmap S,Bitmap E,Bitmap W)
        {
            InitializeComponent();
            this.Text = rm.GetString("String114", CultureClass.culture) + rm.GetString("String213", CultureClass.culture);
            this.buttonCancel.Text = rm.GetString("String054", CultureClass.culture);
            this.pictureBoxS.Image = S;
            this.pictureBoxE.Image = E;
            this.pictureBoxN.Image = N;
            this.pictureBoxW.Image = W;
            
        }
        /// <summary>
        /// Closes without copying any images or setting DialogResult to OK.
        /// </summary>
        void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// DialogResult is set before Close so that a modal caller receives OK. new Bitmap makes
        /// each field hold a separate bitmap from the one shown in its box.
        /// </summary>
        void buttonOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            if(NImageChanged)
                this.NImage = new Bitmap(pictureBoxN.Image);
            if(SImageChanged)
                this.SImage = new Bitmap(pictureBoxS.Image);
            if(EImageChanged)
                this.EImage = new Bitmap(pictureBoxE.Image);
            if(WImageChanged)
                this.WImage = new Bitmap(pictureBoxW.Image);
            this.Close();
        }
        /// <summary>
        /// Lets the user replace the S image. The W, N and E handlers below repeat these steps and
        /// differ only in the box, the flag and the dialog title key.
        /// </summary>
        void pictureBoxS_Click(object sender, EventArgs e)
        {
            OpenFileDialog OpenDialog = new OpenFileDialog();
            OpenDialog.Filter = "BMP (*.bmp)|*.bmp|JPG (*.jpg)|*.jpg|GIF (*.gif)|*.gif|PDF (*.pdf)|*.pdf|JPEG (*.jpeg)|*.jpeg|全てのファイル (*.*)|*.*";
            // FilterIndex is 1-based, so 2 preselects the JPG entry of the filter list.
            OpenDialog.FilterIndex = 2;
            OpenDialog.FileName = "";
            OpenDialog.Title = rm.GetString("String227", CultureClass.culture);
            DialogResult result = OpenDialog.ShowDialog();
            if (result == DialogResult.OK) {
                // Lowercasing the extension sends "scan.PDF" down the PDF branch, the same as
                // "scan.pdf".
                string ext = Path.GetExtension(OpenDialog.FileName).ToLowerInvariant();
                if (ext != ".pdf") {
                    // If the read fails, an error box appears and the method returns before the
                    // flag is set, so the box keeps its previous image and OK will not copy it.
                    try {
                        pictureBoxS.Image = Utils.NonLockingOpen(OpenDialog.FileName);
                    } catch (Exception) {
                        MessageBox.Show(rm.GetString("String240", CultureClass.culture), rm.GetString("String014", CultureClass.culture), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                } else {
                    // PDF files go to Utils.ExtractImage with two localized strings instead of
                    // NonLockingOpen.
                    pictureBoxS.Image = Utils.ExtractImage(OpenDialog.FileName, rm.GetString("String201", CultureClass.culture), rm.GetString("String202", CultureClass.culture));
                }
                SImageChanged = true;
                // Either dimension over its limit triggers the resize. A 3000x1000 image is wider
                // than 2048 and is passed on with ChangeSize (1280x960), while a 2048x1536 image
                // is kept as it is.
                if((pictureBoxS.Image.Width > 2048)||(pictureBoxS.Image.Height > 1536))
                    pictureBoxS.Image = Utils.ResizeImage((Bitmap)pictureBoxS.Image, ChangeSize);
            }
        }
        /// <summary>
        /// Same steps as the S handler, applied to the W box and its flag, with its own dialog
        /// title key.
        /// </summary>
        void pictureBoxW_Click(object sender, EventArgs e)
        {
            OpenFileDialog OpenDialog = new OpenFileDialog();
            OpenDialog.Filter = "BMP (*.bmp)|*.bmp|JPG (*.jpg)|*.jpg|GIF (*.gif)|*.gif|PDF (*.pdf)|*.pdf|JPEG (*.jpeg)|*.jpeg|全てのファイル (*.*)|*.*";
            OpenDialog.FilterIndex = 2;
            OpenDialog.FileName = "";
            OpenDialog.Title = rm.GetString("String228", CultureClass.culture);
            DialogResult result = OpenDialog.ShowDialog();
            if (result == DialogResult.OK) {
                string ext = Path.GetExtension(OpenDialog.FileName).ToLowerInvariant();
                if (ext != ".pdf") {
                    try {
                        pictureBoxW.Image = Utils.NonLockingOpen(OpenDialog.FileName);
                    } catch (Exception) {
                        MessageBox.Show(rm.GetString("String240", CultureClass.culture), rm.GetString("String014", CultureClass.culture), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                } else {
                    pictureBoxW.Image = Utils.ExtractImage(OpenDialog.FileName, rm.GetString("String201", CultureClass.culture), rm.GetString("String202", CultureClass.culture));
                }
                WImageChanged = true;
                if((pictureBoxW.Image.Width > 2048)||(pictureBoxW.Image.Height > 1536))
                    pictureBoxW.Image = Utils.ResizeImage((Bitmap)pictureBoxW.Image, ChangeSize);
            }
        }
        /// <summary>
        /// Same steps as the S handler, applied to the N box and its flag, with its own dialog
        /// title key.
        /// </summary>
        void pictureBoxN_Click(object sender, EventArgs e)
        {
            OpenFileDialog OpenDialog = new OpenFileDialog();
            OpenDialog.Filter = "BMP (*.bmp)|*.bmp|JPG (*.jpg)|*.jpg|GIF (*.gif)|*.gif|PDF (*.pdf)|*.pdf|JPEG (*.jpeg)|*.jpeg|全てのファイル (*.*)|*.*";
            OpenDialog.FilterIndex = 2;
            OpenDialog.FileName = "";
            OpenDialog.Title = rm.GetString("String229", CultureClass.culture);
            DialogResult result = OpenDialog.ShowDialog();
            if (result == DialogResult.OK) {
                string ext = Path.GetExtension(OpenDialog.FileName).ToLowerInvariant();
                if (ext != ".pdf") {
                    try {
                        pictureBoxN.Image = Utils.NonLockingOpen(OpenDialog.FileName);
                    } catch (Exception) {
                        MessageBox.Show(rm.GetString("String240", CultureClass.culture), rm.GetString("String014", CultureClass.culture), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                } else {
                    pictureBoxN.Image = Utils.ExtractImage(OpenDialog.FileName, rm.GetString("String201", CultureClass.culture), rm.GetString("String202", CultureClass.culture));
                }
                NImageChanged = true;
                if((pictureBoxN.Image.Width > 2048)||(pictureBoxN.Image.Height > 1536))
                    pictureBoxN.Image = Utils.ResizeImage((Bitmap)pictureBoxN.Image, ChangeSize);
            }
        }
        /// <summary>
        /// Same steps as the S handler, applied to the E box and its flag, with its own dialog
        /// title key.
        /// </summary>
        void pictureBoxE_Click(object sender, EventArgs e)
        {
            OpenFileDialog OpenDialog = new OpenFileDialog();
            OpenDialog.Filter = "BMP (*.bmp)|*.bmp|JPG (*.jpg)|*.jpg|GIF (*.gif)|*.gif|PDF (*.pdf)|*.pdf|JPEG (*.jpeg)|*.jpeg|全てのファイル (*.*)|*.*";
            OpenDialog.FilterIndex = 2;
            OpenDialog.FileName = "";
            OpenDialog.Title = rm.GetString("String230", CultureClass.culture);
            DialogResult result = OpenDialog.ShowDialog();
            if (result == DialogResult.OK) {
                string ext = Path.GetExtension(OpenDialog.FileName).ToLowerInvariant();
                if (ext != ".pdf") {
                    try {
                        pictureBoxE.Image = Utils.NonLockingOpen(OpenDialog.FileName);
                    } catch (Exception) {
                        MessageBox.Show(rm.GetString("String240", CultureClass.culture), rm.GetString("String014", CultureClass.culture), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                } else {
                    pictureBoxE.Image = Utils.ExtractImage(OpenDialog.FileName, rm.GetString("String201", CultureClass.culture), rm.GetString("String202", CultureClass.culture));
                }
                EImageChanged = true;
                if((pictureBoxE.Image.Width > 2048)||(pictureBoxE.Image.Height > 1536))
                    pictureBoxE.Image = Utils.ResizeImage((Bitmap)pictureBoxE.Image, ChangeSize);
            }
        }
        /// <summary>
        /// Runs when the form first shows, after either constructor has finished. Any public Bitmap
        /// field set before then overrides both the designer's icon and an image passed to the
        /// four-argument constructor.
        /// </summary>
        void createNSEWForm_Load(object sender, EventArgs e)
        {
            if(SImage != null)
                this.pictureBoxS.Image = SImage;
            if(EImage != null)
                this.pictureBoxE.Image = EImage;
            if(NImage != null)
                this.pictureBoxN.Image = NImage;
            if(WImage != null)
                this.pictureBoxW.Image = WImage;
        }
    }
}
