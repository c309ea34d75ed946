/*
 * Drives the main window's Test menu items through a shared window fixture. Each test writes
 * marked bitmaps into a fresh temporary folder and clicks an item, while a Windows Forms timer
 * answers the modal dialogs that the click opens. Results are read as those appended after a count
 * taken before the click, so results already in the shared window are ignored. Private fields and
 * methods are reached by reflection through the fixture's Field, Set and Any.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace TORDAFEN.Tests
{
    // The Test menu: pictures marked with pure green reference corners and pure red
    // area corners, measured as the program measures them.
    [Collection("MainWindow")]
    public class TestMenuTests
    {
        private readonly MainWindowFixture main;
        // What the dimension dialog is answered with, and the last message box text.
        private string referenceWidth = "1";
        private string message;

        public TestMenuTests(MainWindowFixture main)
        {
            this.main = main;
        }

        // A white picture with a 50 x 50 reference and the given area corners; dot is the marker size.
        private static void MarkedPicture(string file, int dot, int greenCorners, params Point[] area)
        {
            // The picture is saved as a BMP whatever extension the file name has.
            using (var picture = new Bitmap(300, 200))
            using (Graphics g = Graphics.FromImage(picture))
            {
                g.Clear(Color.White);
                // Only the first greenCorners of the four reference corners are drawn, so 3 leaves
                // out (10,60).
                foreach (Point p in new[] { new Point(10, 10), new Point(60, 10), new Point(60, 60), new Point(10, 60) }.Take(greenCorners))
                {
                    g.FillRectangle(new SolidBrush(Color.FromArgb(0, 192, 0)), p.X, p.Y, dot, dot);
                }
                foreach (Point p in area)
                {
                    g.FillRectangle(new SolidBrush(Color.FromArgb(192, 0, 0)), p.X, p.Y, dot, dot);
                }
                picture.Save(file, ImageFormat.Bmp);
            }
        }

        /// <summary>
        /// With a 50-pixel reference of 1 × 1, the 150 × 100 rectangle measures 3 × 2 = 6. The
        /// pentagon is a 100 × 100 square (4) plus a triangle of base 100 and height 50 (2500 px²,
        /// 1), giving 5.
        /// </summary>
        private static readonly Point[] Rectangle6 = { new Point(100, 10), new Point(250, 10), new Point(250, 110), new Point(100, 110) };
        private static readonly Point[] Pentagon5 = { new Point(100, 10), new Point(200, 10), new Point(200, 110), new Point(150, 160), new Point(100, 110) };

        private static string Folder()
        {
            // The GUID in the name keeps each test's folder distinct.
            string folder = Path.Combine(Path.GetTempPath(), "TORDAFEN-test-menu-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        // Clicks the menu item while a timer answers the folder, dimension, message and save
        // dialogs that the Test menu items open: OK, the reference size, "No" (or OK), and Cancel.
        private void ClickAnswering(string item, string folder = null)
        {
            // The click runs on the UI thread and blocks inside each modal dialog's message loop.
            // The timer ticks on that same thread from inside those loops, which is how it reaches
            // the dialogs.
            main.Form.Invoke(new Action(() =>
            {
                var folderDialog = (FolderBrowserDialog)main.Field("folderBrowserDialog1");
                if (folder != null)
                {
                    folderDialog.SelectedPath = folder;
                }
                var timer = new Timer { Interval = 200 };
                timer.Tick += delegate
                {
                    // The open forms are copied to a list first because answering a dialog closes
                    // it and changes Application.OpenForms.
                    foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList())
                    {
                        if (open is DimensionForm)
                        {
                            open.Controls.Find("widthTextBox", true)[0].Text = referenceWidth;
                            open.Controls.Find("heightTextBox", true)[0].Text = "1";
                            ((Button)open.Controls.Find("okButton", true)[0]).PerformClick();
                        }
                        else if (open.GetType().Name == "MessageBoxForm")
                        {
                            // The message text is kept for the test. A question ending in "?" is
                            // answered No, and anything else OK.
                            message = (string)open.GetType().GetField("msgbox_text", MainWindowFixture.Any).GetValue(open);
                            open.GetType().GetMethod(message.EndsWith("?") ? "NoClick" : "OkClick", MainWindowFixture.Any).Invoke(open, new object[] { null, EventArgs.Empty });
                        }
                        else if (open == DialogForm(folderDialog))
                        {
                            ((Button)typeof(FolderBrowserDialog).GetField("okButton", MainWindowFixture.Any).GetValue(folderDialog)).PerformClick();
                        }
                        else if (open == DialogForm((CommonDialog)main.Field("saveFileDialog1")))
                        {
                            ((Button)typeof(FileDialog).GetField("cancelButton", MainWindowFixture.Any).GetValue(main.Field("saveFileDialog1"))).PerformClick();
                        }
                    }
                };
                timer.Start();
                ((ToolStripMenuItem)main.Field(item)).PerformClick();
                // The timer is stopped only after PerformClick returns, which is when every dialog
                // has closed.
                timer.Stop();
            }));
        }

        private static Form DialogForm(CommonDialog dialog)
        {
            return (Form)typeof(CommonDialog).GetField("form", MainWindowFixture.Any).GetValue(dialog);
        }

        // The results the Test menu items added since count results were there.
        private List<MeasureResultClass> ResultsAfter(int count)
        {
            // Skip drops the results that were there before the click.
            return main.Form.Measurements.ResultList.Skip(count).ToList();
        }

        [Fact]
        public void BatchTestMeasuresEveryLowerCaseBmpWithTheFirstPicturesReference()
        {
            string folder = Folder();
            MarkedPicture(Path.Combine(folder, "a.bmp"), 1, 4, Rectangle6);
            // Dots of 3 x 3 pixels count as one corner each.
            MarkedPicture(Path.Combine(folder, "b.bmp"), 3, 4, Pentagon5);
            // The upper-case .BMP extension is expected to be left out, since only two results are
            // asserted.
            MarkedPicture(Path.Combine(folder, "upper.BMP"), 1, 4, Rectangle6);
            int before = main.Form.Measurements.ResultList.Count;

            ClickAnswering("testPicturesToolStripMenuItem", folder);

            // Single also asserts that each picture gives exactly one area result.
            var results = ResultsAfter(before).ToDictionary(r => r.ImageName, r => r.AreaResults.Single().Value);
            Assert.Equal(2, results.Count);
            Assert.Equal(6, results["a.bmp_Orig.jpg"], 6);
            Assert.Equal(5, results["b.bmp_Orig.jpg"], 6);
            // The corrected picture is written next to its source.
            Assert.True(File.Exists(Path.Combine(folder, "b.bmp_Orig.jpg")));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void PerPictureTestAsksEachReferenceAndSkipsAPictureWithoutFourCorners()
        {
            string folder = Folder();
            MarkedPicture(Path.Combine(folder, "a.bmp"), 1, 4, Rectangle6);
            MarkedPicture(Path.Combine(folder, "three.bmp"), 1, 3, Rectangle6);
            int before = main.Form.Measurements.ResultList.Count;
            // A reference width of 2 doubles the horizontal scale: 150 px becomes 6 and 100 px
            // becomes 2, giving an area of 12.
            referenceWidth = "2";

            ClickAnswering("testObjectToolStripMenuItem", folder);

            // Single holds only because three.bmp, with three green corners, yields no result.
            MeasureResultClass result = ResultsAfter(before).Single();
            Assert.Equal("a.bmp_Orig.jpg", result.ImageName);
            Assert.Equal(12, result.AreaResults.Single().Value, 6);
            Directory.Delete(folder, true);
        }

        // Loads a marked picture and sizes its reference 1 x 1, as the first step of the batch test leaves it.
        private void LoadMarkedPicture(string file)
        {
            MarkedPicture(file, 1, 4, Rectangle6);
            main.Form.Invoke(new Action(() =>
            {
                typeof(StandardForm).GetMethod("testOpenPictureAndLoadPoints", MainWindowFixture.Any).Invoke(main.Form, new object[] { file });
                typeof(StandardForm).GetMethod("testEnterDimentionToObject", MainWindowFixture.Any).Invoke(main.Form, new object[] { 1f, 1f });
            }));
        }

        [Fact]
        public void ZoomTestMeasuresTheAreaOnTheZoomedAndCorrectedPictureAtEveryLevel()
        {
            string folder = Folder();
            LoadMarkedPicture(Path.Combine(folder, "a.bmp"));
            // Setting PictureFileName to folder/zoom puts the zoom test's output files, zoom*.jpg,
            // into the temporary folder.
            main.Set("PictureFileName", Path.Combine(folder, "zoom"));
            int before = main.Form.Measurements.ResultList.Count;

            ClickAnswering("testZoomToolStripMenuItem");

            var results = ResultsAfter(before);
            // At least four results and an even count are required, each within 20% of 6, so
            // between 4.8 and 7.2.
            Assert.True(results.Count >= 4 && results.Count % 2 == 0);
            Assert.All(results, r => Assert.InRange(r.AreaResults.Single().Value, 6 * 0.8, 6 * 1.2));
            // There must be one jpg file per result.
            Assert.Equal(results.Count, Directory.GetFiles(folder, "zoom*.jpg").Length);
            Directory.Delete(folder, true);
        }

        [Fact]
        public void SavePerspPictureWithPointsWritesTheStartupFolderFileOnlyWhenThereIsOne()
        {
            // The file is deleted first so a copy left by an earlier run can't satisfy the check.
            string saved = Path.Combine(Application.StartupPath, "PerspPicture.jpg");
            File.Delete(saved);
            // With PerspPicture null, the item only shows a message and writes nothing.
            main.Set("PerspPicture", null);
            ClickAnswering("savePerspPictureWithPointsToolStripMenuItem");
            Assert.Equal("PerspPicture not exist", message);
            Assert.False(File.Exists(saved));

            string folder = Folder();
            LoadMarkedPicture(Path.Combine(folder, "a.bmp"));
            main.Form.Invoke(new Action(() =>
            {
                // The perspective matrix is computed before the image, both from FObject.
                foreach (string step in new[] { "CalculatePerspective_Matrix", "CalculatePerspective_Image" })
                {
                    typeof(StandardForm).GetMethod(step, MainWindowFixture.Any).Invoke(main.Form, new object[] { main.Field("FObject") });
                }
            }));
            ClickAnswering("savePerspPictureWithPointsToolStripMenuItem");

            Assert.StartsWith("The PerspPicture was saved", message);
            using (var picture = new Bitmap(saved))
            {
                // The saved file must have the same size as the in-memory PerspPicture.
                Assert.Equal(((Bitmap)main.Field("PerspPicture")).Size, picture.Size);
            }
            File.Delete(saved);
            Directory.Delete(folder, true);
        }
    }
}
