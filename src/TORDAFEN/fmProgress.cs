/*
 * Shows a fixed dialog with a label, a progress bar and a Cancel button for a long task. Begin
 * sets the title, text and range and clears Cancel. StepTo moves the bar from any thread. The
 * button only raises the Cancel flag, which the working code must poll to stop.
 */
using System;
using System.Resources;
using System.Windows.Forms;

namespace TORDAFEN
{
    /// <summary>
    /// Progress dialog for work done on a BackgroundWorker. StepTo may be called from the worker
    /// thread once the window handle exists; the worker reads Cancel, which the Cancel button sets.
    /// </summary>
    public class fmProgress : Form
    {
        private Label labelText;
        private ProgressBar progressBar;
        private Button buttonCancel;

        private ResourceManager rm = new ResourceManager("TORDAFEN.TORDAFEN", typeof(fmProgress).Assembly);

        /// <summary>
        /// Volatile, so a loop on another thread sees the button's write rather than a cached
        /// false.
        /// </summary>
        public volatile bool Cancel;

        public fmProgress()
        {
            InitializeComponent();
        }

        void InitializeComponent()
        {
            this.labelText = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            // labelText
            //
            this.labelText.Location = new System.Drawing.Point(12, 12);
            this.labelText.Size = new System.Drawing.Size(320, 20);
            //
            // progressBar
            //
            this.progressBar.Location = new System.Drawing.Point(12, 38);
            this.progressBar.Size = new System.Drawing.Size(320, 23);
            //
            // buttonCancel
            //
            this.buttonCancel.Location = new System.Drawing.Point(257, 70);
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            //
            // fmProgress
            //
            this.ClientSize = new System.Drawing.Size(344, 105);
            this.Controls.Add(this.labelText);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.buttonCancel);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }

        public void Begin(int min, int max, string title, string text)
        {
            this.Text = title;
            this.labelText.Text = text;
            this.buttonCancel.Text = rm.GetString("String054", CultureClass.culture);
            // Minimum and Maximum are set before Value so that min lies inside the range. A Value
            // outside Minimum..Maximum, here or in StepTo, throws ArgumentOutOfRangeException.
            this.progressBar.Minimum = min;
            this.progressBar.Maximum = max;
            this.progressBar.Value = min;
            this.Cancel = false;
        }

        public void StepTo(int value)
        {
            if (this.InvokeRequired)
            {
                // BeginInvoke queues the call on the UI thread without waiting, so the caller is
                // not blocked by the form.
                this.BeginInvoke(new Action<int>(StepTo), value);
            }
            else
            {
                this.progressBar.Value = value;
            }
        }

        void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Cancel = true;
        }
    }
}
