/*
 * Drives the shared main window through its menu items and checks what they leave behind. It
 * covers project files that reopen with pictures, reference, parts and statement, as well as CSV
 * reports, saved images, a new statement, help, about and exit. Each test sets the window's fields
 * on its own thread through main.Form.Invoke. Click then performs a menu item, while Run answers
 * the dialogs that item opens, one after another, from a timer on that same thread. The
 * constructor copies the part list and Dispose puts it back, so each test starts from the parts
 * the window had. Files go to temporary paths with unique names and are deleted once read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace TORDAFEN.Tests
{
    // Saving, opening, reports, statement, help and exit, run from the main window's menus.
    [Collection("MainWindow")]
    public class FilesAndReportsTests : IDisposable
    {
        private readonly MainWindowFixture main;
        /// <summary>
        /// A new list that holds the same part objects, so parts added to or removed from the
        /// window's list are undone afterwards; changes made inside those part objects are not.
        /// </summary>
        private readonly List<BuildingPartObject> partsBefore;

        public FilesAndReportsTests(MainWindowFixture main)
        {
            this.main = main;
            partsBefore = new List<BuildingPartObject>((List<BuildingPartObject>)main.Field("PartList"));
        }

        // The window gets its parts and grids back, so later tests meet none of these results.
        public void Dispose()
        {
            // Invoke runs the restore on the window's thread, where its controls may be touched.
            main.Form.Invoke(new Action(() =>
            {
                main.PutPartsBack(partsBefore);
            }));
        }

        private static string TempFile(string extension)
        {
            // A name built on a new GUID; nothing here creates the file, and the recent-project
            // test relies on that.
            return Path.Combine(Path.GetTempPath(), "TORDAFEN-" + Guid.NewGuid().ToString("N") + extension);
        }

        // Runs the action on the window's thread and answers, in turn, each dialog it opens; an
        // answer returns whether its dialog was open. After 20 s every other form is closed.
        private void Run(Action action, params Func<bool>[] answers)
        {
            var queue = new Queue<Func<bool>>(answers);
            main.Form.Invoke(new Action(() =>
            {
                int ticks = 0;
                // A Windows Forms timer ticks on the window's thread, including while a modal
                // dialog opened by action() runs its own loop; that is how answers reach dialogs
                // that block action().
                var timer = new Timer { Interval = 100 };
                timer.Tick += delegate
                {
                    // An answer that finds no open dialog leaves the queue as it is and counts a
                    // tick; 200 such ticks of 100 ms make the 20 s limit.
                    if (queue.Count > 0 && queue.Peek()())
                    {
                        queue.Dequeue();
                    }
                    else if (++ticks > 200)
                    {
                        // Closing the leftover forms ends their modal loops, so action() can
                        // return instead of hanging.
                        Application.OpenForms.Cast<Form>().Where(f => f != main.Form && f.Visible).ToList().ForEach(f => f.Close());
                    }
                };
                timer.Start();
                action();
                // Stops the timer once action() has returned, so no answer runs after the test.
                timer.Dispose();
            }));
            // A leftover answer means its dialog never opened.
            Assert.Empty(queue);
        }

        private void Click(string item, params Func<bool>[] answers)
        {
            Run(() =>
            {
                var menuItem = (ToolStripItem)main.Field(item);
                // A disabled ToolStripItem ignores PerformClick, so the item is forced on whatever
                // state the window left it in.
                menuItem.Enabled = true;
                menuItem.PerformClick();
            }, answers);
        }

        // Mono's file dialog: the file type (index in the filter, or -1 to keep it) and the name.
        private Func<bool> FileName(string dialogField, string path, int type = -1)
        {
            return () =>
            {
                var dialog = (FileDialog)main.Field(dialogField);
                // Reads the dialog's private fields by reflection; until the dialog's form is
                // visible, the answer reports false and is tried again on a later tick.
                if (!((Form)typeof(CommonDialog).GetField("form", MainWindowFixture.Any).GetValue(dialog)).Visible)
                {
                    return false;
                }
                if (type >= 0)
                {
                    ((ComboBox)typeof(FileDialog).GetField("fileTypeComboBox", MainWindowFixture.Any).GetValue(dialog)).SelectedIndex = type;
                }
                ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", MainWindowFixture.Any).GetValue(dialog)).Text = path;
                ((Button)typeof(FileDialog).GetField("openSaveButton", MainWindowFixture.Any).GetValue(dialog)).PerformClick();
                return true;
            };
        }

        private static Func<bool> Dialog<T>(Action<T> answer) where T : Form
        {
            return () =>
            {
                // Only a visible form of type T counts, so a form that is created but not yet
                // shown is waited for.
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form != null)
                {
                    answer(form);
                }
                return form != null;
            };
        }

        // A message box, answered with the button of that caption; its caption is kept.
        private static Func<bool> Message(string button, List<string> captions = null)
        {
            return () =>
            {
                // Finds the first visible form whose type name contains MessageBox.
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name.Contains("MessageBox"));
                if (box != null)
                {
                    captions?.Add(box.Text);
                    // Single throws unless exactly one button carries that text.
                    box.Controls.OfType<Button>().Single(b => b.Text == button).PerformClick();
                }
                return box != null;
            };
        }

        private static void Near(Color expected, Color actual)
        {
            // Accepts a summed R, G, B difference under 30, so reopened pixels that have shifted
            // slightly still pass; the actual colour becomes the failure message.
            Assert.True(Math.Abs(expected.R - actual.R) + Math.Abs(expected.G - actual.G) + Math.Abs(expected.B - actual.B) < 30, actual.ToString());
        }

        // One used part holding one area of the given value in the single view.
        private void OnePart(string areaName, double value)
        {
            var part = new BuildingPartObject { partName = "wall", partColor = Color.Red, partID = 0, partUsed = 1 };
            // AreaValue is set directly to value and is not derived from the three points.
            MeasureArea area = new MeasureAreaPolygon(Color.Red) { AreaName = areaName, AreaValue = value, View = ViewType.None };
            area.Points.AddRange(new[] { new Point(10, 10), new Point(60, 10), new Point(60, 40) });
            area.Completed = true;
            part.targetAreaList.Add(area);
            // An empty MeasureRemArea beside the one target area.
            part.removeAreaList.Add(new MeasureRemArea());
            var parts = (List<BuildingPartObject>)main.Field("PartList");
            // The window's own list is cleared and refilled rather than replaced, so the window
            // keeps reading the same list object.
            parts.Clear();
            parts.Add(part);
        }

        /// <summary>
        /// A 100 x 60 px rectangle with its left edge at x = 20 and 2 x 1.5 m dimensions, built
        /// fresh on each call so it can be compared with what the window holds.
        /// </summary>
        private static MeasureObject Reference()
        {
            var reference = new MeasureObjectRectangle(Color.Lime) { View = ViewType.None };
            reference.Points.AddRange(new[] { new Point(20, 20), new Point(120, 20), new Point(120, 80), new Point(20, 80) });
            reference.SetDimensions(2, 1.5f);
            return reference;
        }

        private static Bitmap Filled(Color color)
        {
            var picture = new Bitmap(200, 100);
            using (Graphics g = Graphics.FromImage(picture))
            {
                g.Clear(color);
            }
            return picture;
        }

        [Fact]
        public void SavedProjectReopensWithPicturesInTheirViewsReferencePartsAndStatementOnce()
        {
            string ksx = TempFile(".ksx");
            main.Form.Invoke(new Action(() =>
            {
                // Only the single and North pictures are set; SouthPicture is checked to be null
                // after reopening.
                main.Form.SinglePicture = Filled(Color.Red);
                main.Form.NorthPicture = Filled(Color.Blue);
                main.Form.FObject = Reference();
                // There is no North reference, and none is expected back.
                main.Set("FObjectN", null);
                OnePart("壁1", 6);
                main.Form.DeclarationList = DeclarationTests.NewStatement();
                main.Form.DeclarationList.Items.Add(new WorkDeclarationClass("塗装", "A社", 6, "m2", 1500));
            }));
            Click("saveKSXToolStripMenuItem", FileName("saveFileDialog1", ksx));

            main.Form.Invoke(new Action(() =>
            {
                // What the file should restore is cleared first, so the assertions below can pass
                // only through the open.
                main.Form.SinglePicture = null;
                main.Form.NorthPicture = null;
                main.Form.FObject = null;
                ((List<BuildingPartObject>)main.Field("PartList")).Clear();
            }));
            Click("openKSXToolStripMenuItem", FileName("openFileDialog2", ksx));
            System.IO.File.Delete(ksx);

            main.Form.Invoke(new Action(() =>
            {
                // Near is used because reopened pixels are compared with a tolerance, not exactly.
                Near(Color.Red, main.Form.SinglePicture.GetPixel(100, 50));
                Near(Color.Blue, main.Form.NorthPicture.GetPixel(100, 50));
                Assert.Null(main.Field("SouthPicture"));
                Assert.Equal(Reference().Points, main.Form.FObject.Points);
                Assert.Equal(2f, main.Form.FObject.Width);
                Assert.Null(main.Field("FObjectN"));
                Assert.Equal("wall", Assert.Single((List<BuildingPartObject>)main.Field("PartList")).partName);
                // The result grid is refilled from the opened parts, and its first cell names the
                // area.
                Assert.Equal("壁1", ((DataGridView)main.Field("resultDataGridView")).Rows[0].Cells[0].Value);
                // The statement read from the project replaces the one held before.
                Assert.Equal(1500, Assert.Single(main.Form.DeclarationList.Items).PriceXUnit);
            }));
        }

        [Fact]
        public void RecentProjectThatIsGoneIsReportedAndDropped()
        {
            string gone = TempFile(".ksx");
            var recent = (ToolStripMenuItem)main.Field("recentToolStripMenuItem");
            // AddFile runs on the window's thread and puts a path that was never created into the
            // recent list.
            main.Form.Invoke(new Action(() => ((MruStripMenu)main.Field("mruMenu")).AddFile(gone)));
            // The first drop-down entry is taken to be the one just added; clicking it must raise
            // exactly one message box, which is answered OK.
            Run(() => recent.DropDownItems[0].PerformClick(), Message("OK"));
            Assert.DoesNotContain(recent.DropDownItems.Cast<ToolStripItem>(), i => i.Text.EndsWith(gone));
        }

        [Fact]
        public void DetailedReportListsEachAreaAndSavedResultsOnlyTheTotals()
        {
            string detail = TempFile(".csv");
            string totals = TempFile(".csv");
            main.Form.Invoke(new Action(() => OnePart("壁1", 6)));
            Click("saveDetailToolStripMenuItem", FileName("saveFileDialog1", detail));
            Click("saveResultsToolStripMenuItem", FileName("saveFileDialog1", totals));
            string[] detailLines = System.IO.File.ReadAllLines(detail);
            string[] totalLines = System.IO.File.ReadAllLines(totals);
            System.IO.File.Delete(detail);
            System.IO.File.Delete(totals);

            // ToString("F") formats 6 with the running culture's settings, and the report rows
            // must match that form.
            string total = ",,面積,wall," + 6.0.ToString("F") + ",㎡";
            Assert.Contains(total, detailLines);
            Assert.Contains(",,面積,壁1," + 6.0.ToString("F") + ",㎡,,単面", detailLines);
            Assert.Contains(total, totalLines);
            // The totals file names the part but not the area, so 壁1 may appear on no line.
            Assert.DoesNotContain(totalLines, l => l.Contains("壁1"));
        }

        [Fact]
        public void SavedImageCarriesTheReferenceMarking()
        {
            string bmp = TempFile(".bmp");
            main.Form.Invoke(new Action(() =>
            {
                main.Form.ActualPicture = Filled(Color.White);
                main.Form.FObject = Reference();
                // The current view None matches the reference's view.
                main.Set("CurrentViewType", ViewType.None);
                ((List<BuildingPartObject>)main.Field("PartList")).Clear();
            }));
            // Picks filter index 0 of the save dialog together with the .bmp name.
            Click("saveImageToolStripMenuItem", FileName("saveFileDialog1", bmp, 0));
            using (var saved = new Bitmap(bmp))
            {
                // The reference's left edge is at x = 20; any of x = 19, 20 or 21 at y = 50 may
                // carry the lime line, which allows for its drawn width.
                Assert.Contains(Color.Lime.ToArgb(), new[] { 19, 20, 21 }.Select(x => saved.GetPixel(x, 50).ToArgb()));
                // (70, 50) lies inside the reference and stays white, so only the outline is
                // drawn.
                Assert.Equal(Color.White.ToArgb(), saved.GetPixel(70, 50).ToArgb());
            }
            System.IO.File.Delete(bmp);
        }

        [Fact]
        public void PerspectivePictureIsSavedAsItIs()
        {
            string bmp = TempFile(".bmp");
            main.Form.Invoke(new Action(() => main.Form.PerspPicture = Filled(Color.Yellow)));
            Click("savePerspToolStripMenuItem", FileName("saveFileDialog1", bmp, 0));
            using (var saved = new Bitmap(bmp))
            {
                // The size and colour are as set, so the straightened picture is written without
                // scaling or marking.
                Assert.Equal(new Size(200, 100), saved.Size);
                Assert.Equal(Color.Yellow.ToArgb(), saved.GetPixel(100, 50).ToArgb());
            }
            System.IO.File.Delete(bmp);
        }

        [Fact]
        public void PerspectiveCorrectionStartedAgainLeavesNoStraightenedPictureToSave()
        {
            main.Form.Invoke(new Action(() =>
            {
                main.Form.PerspPicture = Filled(Color.Yellow);
                main.Set("CurrentViewType", ViewType.None);
            }));
            // No answers are given, so no dialog is expected when the correction is started.
            Click("toolsPerspCorrectionToolStripMenuItem");
            // With no straightened picture the save item opens no dialog.
            Click("savePerspToolStripMenuItem");
            Assert.Null(main.Form.PerspPicture);
            // Reset to -1 so later tests on the shared window meet it at that value.
            main.Set("FunctionInt", -1);
        }

        [Fact]
        public void NewStatementTakesAMeasuredResultAsARow()
        {
            var listed = new List<string>();
            main.Form.Invoke(new Action(() => OnePart("壁1", 6)));
            Click("newDeclarationToolStripMenuItem", Dialog<DeclarationForm>(form =>
            {
                ListBox results = MainWindowFixture.Find<ListBox>(form, "measuredListBox");
                listed.AddRange(results.Items.Cast<object>().Select(i => i.ToString()));
                results.SelectedIndex = 0;
                // OnDoubleClick is protected, so reflection calls it to act as a double click on
                // the selected result.
                typeof(Control).GetMethod("OnDoubleClick", MainWindowFixture.Any).Invoke(results, new object[] { EventArgs.Empty });
                MainWindowFixture.Find<Button>(form, "okButton").PerformClick();
            }));
            // The list showed exactly one measured result, the 6 m² area, shown as 6.00.
            Assert.Contains("6.00", Assert.Single(listed));
            WorkDeclarationClass row = Assert.Single(main.Form.DeclarationList.Items);
            Assert.Equal(6, row.Area);
            Assert.Equal("工事明細書", main.Form.DeclarationList.DeclarationHeader);
        }

        [Fact]
        public void HelpFileShipsNextToTheProgramAndItsAbsenceIsReported()
        {
            // The help file's name is read from the program's resources rather than written out
            // here.
            string name = new System.Resources.ResourceManager("TORDAFEN.TORDAFEN", typeof(StandardForm).Assembly).GetString("String101");
            Assert.True(System.IO.File.Exists(Path.Combine(Path.GetDirectoryName(typeof(StandardForm).Assembly.Location), name)));
            // Under the test host the start-up folder is the host's, which holds no help file.
            Assert.False(System.IO.File.Exists(Path.Combine(Application.StartupPath, name)));
            var captions = new List<string>();
            // With no help file in the start-up folder, Help raises one message box; its caption
            // is collected and the box is answered OK.
            Click("helpF1ToolStripMenuItem", Message("OK", captions));
            Assert.Equal(new[] { "TORDAFEN" }, captions);
        }

        [Fact]
        public void AboutShowsTheNameAndVersion()
        {
            string name = null, version = null;
            Click("helpAboutToolStripMenuItem", Dialog<AboutTordafen>(about =>
            {
                name = MainWindowFixture.Find<Label>(about, "nameLabel").Text;
                version = MainWindowFixture.Find<Label>(about, "versionLabel").Text;
                MainWindowFixture.Find<Button>(about, "okButton").PerformClick();
            }));
            Assert.Equal("TORDAFEN", name);
            Assert.Equal("Ver. " + typeof(StandardForm).Assembly.GetName().Version, version);
        }

        [Fact]
        public void ExitWithUnsavedResultsCanBeCancelled()
        {
            // Marks results as unsaved, so exit asks first.
            main.Set("NeedSaveResults", true);
            try
            {
                // Answering Cancel must keep the window open and the flag set.
                Click("exitToolStripMenuItem", Message("Cancel"));
                main.Form.Invoke(new Action(() => Assert.True(main.Form.Visible)));
                Assert.True((bool)main.Field("NeedSaveResults"));
            }
            finally
            {
                // Cleared in finally so later tests on the shared window do not meet this
                // question.
                main.Set("NeedSaveResults", false);
            }
        }
    }
}
