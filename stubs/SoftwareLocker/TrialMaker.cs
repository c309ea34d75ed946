// Stand-in for the outside SoftwareLocker trial library, which cannot be had. It keeps the
// trial in force: the first start and the number of starts are recorded in the hidden file it
// is given, and the program runs only while trial days and starts are left. It makes and
// accepts no registration key.
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace SoftwareLocker
{
    public class TrialMaker
    {
        public enum RunTypes
        {
            Trial,
            Applicationの使用限度数が超えているので起動しない
        }

        private readonly string softwareName;
        private readonly string regFilePath;
        private readonly string hideFilePath;
        private readonly string text;
        private readonly int trialDays;
        private readonly int trialRunTimes;
        private readonly string identifier;

        public byte[] TripleDESKey;

        public TrialMaker(string softwareName, string regFilePath, string hideFilePath, string text, int trialDays, int trialRunTimes, string identifier)
        {
            this.softwareName = softwareName;
            this.regFilePath = regFilePath;
            this.hideFilePath = hideFilePath;
            this.text = text;
            this.trialDays = trialDays;
            this.trialRunTimes = trialRunTimes;
            this.identifier = identifier;
        }

        /// <summary>
        /// Shows the trial dialog. "Use trial" returns Trial while days and starts are left and
        /// counts the start; closing the dialog, or a used-up trial, returns the member that
        /// keeps the program from starting.
        /// </summary>
        public RunTypes ShowDialog(string title, string message, string systemIdLabel, string daysLeftLabel,
            string runsLeftLabel, string keyLabel, string registerButtonText, string trialButtonText,
            string exitButtonText, string wrongKeyMessage, string daysExpiredMessage, string runsExpiredMessage,
            string runsExpiredMessage2, string registeredMessage)
        {
            DateTime firstStart;
            int runs;
            ReadHideFile(out firstStart, out runs);
            // A clock set back before the first start does not give the trial back.
            int daysLeft = DateTime.Now < firstStart ? 0 : trialDays - (int)(DateTime.Now - firstStart).TotalDays;
            int runsLeft = trialRunTimes - runs;
            bool trialLeft = daysLeft > 0 && runsLeft > 0;
            string state = trialLeft ? message : (daysLeft <= 0 ? daysExpiredMessage : runsExpiredMessage);

            RunTypes result = RunTypes.Applicationの使用限度数が超えているので起動しない;
            using (Form dialog = new Form())
            {
                dialog.Text = title;
                dialog.FormBorderStyle = FormBorderStyle.FixedDialog;
                dialog.StartPosition = FormStartPosition.CenterScreen;
                dialog.MaximizeBox = false;
                dialog.MinimizeBox = false;
                dialog.ClientSize = new Size(420, 300);

                Label labelMessage = new Label { Text = state, Location = new Point(12, 12), Size = new Size(396, 48) };
                Label labelDays = new Label { Text = daysLeftLabel + ": " + Math.Max(daysLeft, 0).ToString(), Location = new Point(12, 64), Size = new Size(396, 20) };
                Label labelRuns = new Label { Text = runsLeftLabel + ": " + Math.Max(runsLeft, 0).ToString(), Location = new Point(12, 88), Size = new Size(396, 20) };
                Label labelSystem = new Label { Text = systemIdLabel + ": " + identifier, Location = new Point(12, 116), Size = new Size(396, 20) };
                Label labelKey = new Label { Text = keyLabel, Location = new Point(12, 144), Size = new Size(396, 20) };
                TextBox textBoxKey = new TextBox { Location = new Point(12, 166), Size = new Size(290, 20) };
                Button buttonRegister = new Button { Text = registerButtonText, Location = new Point(310, 164), Size = new Size(98, 24) };
                Label labelContact = new Label { Text = text, Location = new Point(12, 196), Size = new Size(396, 48) };
                Button buttonTrial = new Button { Text = trialButtonText, Location = new Point(200, 260), Size = new Size(100, 28), Enabled = trialLeft };
                Button buttonExit = new Button { Text = exitButtonText, Location = new Point(308, 260), Size = new Size(100, 28) };

                // No key is made or accepted: every key is refused.
                buttonRegister.Click += delegate
                {
                    MessageBox.Show(dialog, wrongKeyMessage, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                };
                buttonTrial.Click += delegate
                {
                    WriteHideFile(firstStart, runs + 1);
                    result = RunTypes.Trial;
                    dialog.Close();
                };
                buttonExit.Click += delegate { dialog.Close(); };

                dialog.Controls.AddRange(new Control[] { labelMessage, labelDays, labelRuns, labelSystem, labelKey,
                    textBoxKey, buttonRegister, labelContact, buttonTrial, buttonExit });
                dialog.AcceptButton = buttonTrial;
                dialog.CancelButton = buttonExit;
                dialog.ShowDialog();
            }
            return result;
        }

        public string GetAllSystemInfo()
        {
            return "Machine: " + Environment.MachineName + ", OS: " + Environment.OSVersion.ToString()
                + ", Runtime: " + Environment.Version.ToString();
        }

        /// <summary>
        /// Reads the first start and the number of starts; a missing or unreadable file starts
        /// the trial now.
        /// </summary>
        private void ReadHideFile(out DateTime firstStart, out int runs)
        {
            firstStart = DateTime.Now;
            runs = 0;
            if (File.Exists(hideFilePath))
            {
                string[] lines = File.ReadAllLines(hideFilePath);
                long ticks;
                if (lines.Length >= 2 && long.TryParse(lines[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out ticks)
                    && int.TryParse(lines[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out runs))
                {
                    firstStart = new DateTime(ticks);
                    return;
                }
                // A damaged file counts as a used-up trial, so deleting its contents does not
                // start the trial again.
                firstStart = DateTime.MinValue;
                runs = trialRunTimes;
                return;
            }
            WriteHideFile(firstStart, runs);
        }

        private void WriteHideFile(DateTime firstStart, int runs)
        {
            string folder = Path.GetDirectoryName(hideFilePath);
            if (!string.IsNullOrEmpty(folder) && !Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
            if (File.Exists(hideFilePath))
            {
                File.SetAttributes(hideFilePath, FileAttributes.Normal);
            }
            File.WriteAllLines(hideFilePath, new[] {
                firstStart.Ticks.ToString(CultureInfo.InvariantCulture),
                runs.ToString(CultureInfo.InvariantCulture) });
            File.SetAttributes(hideFilePath, FileAttributes.Hidden);
        }
    }
}
