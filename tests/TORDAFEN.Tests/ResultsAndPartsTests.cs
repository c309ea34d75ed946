/*
 * Drives the shared main window through MainWindowFixture to check the results grid and the
 * building-parts list: highlighting, moving, deleting, renaming and remeasuring results, ticking
 * parts, adding a part and saving the part file. Each step runs through Ui, which passes every
 * modal form to Answer. Answer fills the dimension and result dialogs, records message texts and
 * clicks the button matching reply, and hands any other form to the test's dialog action. The
 * constructor copies the parts list, and Dispose restores that copy, so tests in the shared
 * collection meet the same parts.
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
    // The results table and the building parts, used from the main window as a user would.
    [Collection("MainWindow")]
    public class ResultsAndPartsTests : IDisposable
    {
        private readonly MainWindowFixture main;
        private readonly List<BuildingPartObject> partsBefore;
        private string resultName;
        // How other dialogs are answered, and the button chosen in messages.
        private Action<Form> dialog;
        private string reply = "No";
        private readonly List<string> messages = new List<string>();

        public ResultsAndPartsTests(MainWindowFixture main)
        {
            this.main = main;
            // A field-by-field copy, because keeping the objects themselves would also keep the
            // later changes that tests make to their names and flags. targetAreaList is not
            // copied.
            partsBefore = main.Field<List<BuildingPartObject>>("PartList").Select(p => new BuildingPartObject
            {
                partName = p.partName, partColor = p.partColor, partID = p.partID, partUsed = p.partUsed
            }).ToList();
        }

        // Unsaved results and parts are dropped ("No" to saving) and the parts put back, so closing
        // the window asks nothing and later tests meet the same parts.
        public void Dispose()
        {
            reply = "No";
            // Calls the window's private save prompt by reflection with null sender and arguments,
            // inside Ui so that its message box is answered with reply.
            Ui(() => typeof(StandardForm).GetMethod("requestUserAttentionForSaving", MainWindowFixture.Any).Invoke(main.Form, new object[] { null, null }));
            main.Form.Invoke(new Action(() =>
            {
                // Runs on the window's thread because PartList and the save flags belong to its
                // controls.
                main.PutPartsBack(partsBefore);
                main.Set("NeedSaveResults", false);
                main.Set("NeedSaveInitialPart", false);
            }));
        }

        private string Text(string id)
        {
            // Uses the window's own ResourceManager and current culture, so the expected texts
            // match the language the window shows.
            return main.Field<System.Resources.ResourceManager>("rm").GetString(id, CultureClass.culture);
        }

        private void Ui(Action steps)
        {
            main.Ui(steps, Answer);
        }

        private void Answer(Form f)
        {
            if (f is DimensionForm)
            {
                MainWindowFixture.Find<TextBox>(f, "widthTextBox").Text = "2";
                MainWindowFixture.Find<TextBox>(f, "heightTextBox").Text = "1";
                MainWindowFixture.Find<Button>(f, "okButton").PerformClick();
            }
            else if (f is ResultForm)
            {
                MainWindowFixture.Find<TextBox>(f, "areaNameTextBox").Text = resultName;
                MainWindowFixture.Find<Button>(f, "addDataButton").PerformClick();
            }
            else if (f.GetType().Name.Contains("MessageBox"))
            {
                // msgbox_text is a private field read by reflection. Tests compare the collected
                // texts with resource strings.
                messages.Add((string)f.GetType().GetField("msgbox_text", MainWindowFixture.Any).GetValue(f));
                List<Button> buttons = f.Controls.OfType<Button>().ToList();
                (buttons.FirstOrDefault(b => b.Text.Contains(reply)) ?? buttons.First()).PerformClick();
            }
            else
            {
                // The input box, the new-part dialog and the settings dialog reach the delegate
                // that the test set.
                dialog(f);
            }
        }

        // A click in the middle of a cell of a dialog's grid or of the window's grid so named.
        private void Grid(object grid, int row, int column, MouseButtons button = MouseButtons.Left)
        {
            // grid is either a dialog's DataGridView, used as is, or a string naming a grid field
            // of the main window. The as-cast yields null for a string, which selects the field
            // lookup.
            MainWindowFixture.ClickCell(grid as DataGridView ?? main.Field<DataGridView>((string)grid), row, column, button);
        }

        // The wall picture with its reference of 2 m x 1 m, the wall (400,300)-(1000,800) registered
        // as a result under the part that the result dialog offers.
        private void MeasuredWall(string name, Action beforeCalculating = null)
        {
            main.OpenWall(Answer);
            // resultName must be set before calculating, because Answer types it into the result
            // dialog that the calculate menu opens.
            resultName = name;
            Ui(() =>
            {
                main.Menu("selectMeasuringAreaWithRectangleToolStripMenuItem");
                main.Drag(400, 300, 1000, 800);
                // Hook for steps between drawing the area and calculating, such as a part-grid
                // click that chooses the part the result joins.
                beforeCalculating?.Invoke();
                main.Menu("calculateAreaToolStripMenuItem");
                // The result just registered is the selected row: a click deselects it.
                Grid("resultDataGridView", Row(name), 0);
            });
        }

        private int Row(string name)
        {
            // Single fails the test when the name is missing or appears twice, so each test uses
            // its own result name.
            return main.Field<DataGridView>("resultDataGridView").Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == name).Index;
        }

        private BuildingPartObject Part(int index)
        {
            return main.Field<List<BuildingPartObject>>("PartList")[index];
        }

        // The colour on the screen at a point of the picture, once the window has repainted.
        private Color Screen(int x, int y)
        {
            // Lets pending paint messages run before the pixel is copied from the screen.
            Application.DoEvents();
            var zoom = main.Field<PictureBox>("pictureBoxZoom");
            // Maps the picture point into the zoom box with the window's transform matrix, then to
            // screen coordinates for CopyFromScreen.
            Point p = zoom.PointToScreen(Utils.TransformPoint_OrigToZoom(new Point(x, y), main.Field<double[,]>("TMatrix_OrigToZoomPoints")));
            using (var shot = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(shot))
            {
                g.CopyFromScreen(p, Point.Empty, new Size(1, 1));
                return shot.GetPixel(0, 0);
            }
        }

        // The part file that a test writes is put back as it was.
        private static void KeepingFile(string file, Action steps)
        {
            // Holds the file's bytes, or null if the file did not exist. finally then either
            // rewrites those bytes or deletes the file the test created.
            byte[] kept = File.Exists(file) ? File.ReadAllBytes(file) : null;
            try
            {
                steps();
            }
            finally
            {
                if (kept != null)
                {
                    File.WriteAllBytes(file, kept);
                }
                else
                {
                    File.Delete(file);
                }
            }
        }

        [Fact]
        public void SelectedResultIsHighlightedAndClickingItAgainClearsTheHighlight()
        {
            MeasuredWall("highlighted");
            Ui(() =>
            {
                // Point (450,350) lies inside the measured wall (400,300)-(1000,800), and its
                // unselected colour serves as the baseline.
                Color plain = Screen(450, 350);
                Grid("resultDataGridView", Row("highlighted"), 0);
                Assert.NotEqual(plain, Screen(450, 350));
                // Selecting the result also selects its part's row 1 and enables moving it. The
                // combo lists only parts whose partUsed is 1.
                Assert.True(main.Field<DataGridView>("partsColorDataGridView1").Rows[1].Selected);
                Assert.True(main.Field<Button>("changePartButton1").Enabled);
                Assert.Equal(main.Field<List<BuildingPartObject>>("PartList").Count(p => p.partUsed == 1), main.Field<ComboBox>("changePartComboBox1").Items.Count);
                // A second click on the same row deselects it, which restores the baseline colour
                // and disables the change button.
                Grid("resultDataGridView", Row("highlighted"), 0);
                Assert.Equal(plain, Screen(450, 350));
                Assert.False(main.Field<Button>("changePartButton1").Enabled);
            });
        }

        [Fact]
        public void ResultMovedToAnotherPartTakesItsColour()
        {
            MeasuredWall("moved");
            Ui(() =>
            {
                Grid("resultDataGridView", Row("moved"), 0);
                // After choosing combo item 1 and pressing change, the result leaves part 1's list
                // and sits alone in part 2's with that part's colour. The grid shows "2" in its
                // fourth cell and the new part's name as the tooltip.
                main.Field<ComboBox>("changePartComboBox1").SelectedIndex = 1;
                main.Field<Button>("changePartButton1").PerformClick();
                DataGridViewRow row = main.Field<DataGridView>("resultDataGridView").Rows[Row("moved")];
                Assert.Empty(Part(1).targetAreaList);
                Assert.Equal(Part(2).partColor, Assert.Single(Part(2).targetAreaList).AreaColor);
                Assert.Equal("2", row.Cells[3].Value);
                Assert.Equal(Part(2).partName, row.Cells[0].ToolTipText);
                Assert.True(main.Field<bool>("NeedSaveResults"));
            });
        }

        [Fact]
        public void ResultDeletedAfterOk()
        {
            MeasuredWall("deleted");
            // reply is set before Ui, so the delete prompt's OK button is clicked, and its text
            // must be the only message recorded.
            reply = "OK";
            Ui(() =>
            {
                Grid("resultDataGridView", Row("deleted"), 0);
                main.Field<Button>("deleteResultButton").PerformClick();
                Assert.Equal(new[] { Text("String111") }, messages);
                Assert.Empty(main.Field<DataGridView>("resultDataGridView").Rows);
                Assert.Empty(Part(1).targetAreaList);
            });
        }

        [Fact]
        public void ResultRenamedFromTheContextMenu()
        {
            MeasuredWall("named");
            // The input box: a plain form with the name in its text box.
            dialog = f =>
            {
                // The input box is recognised only by holding exactly one TextBox; Single throws
                // otherwise.
                f.Controls.OfType<TextBox>().Single().Text = "renamed";
                f.AcceptButton.PerformClick();
            };
            Ui(() =>
            {
                // A right-click on the row opens the modify context menu.
                Grid("resultDataGridView", Row("named"), 0, MouseButtons.Right);
                Assert.True(main.Field<ContextMenuStrip>("modifyContextMenuStrip").Visible);
                main.Menu("modifyResultName");
                Assert.Equal("renamed", Part(1).targetAreaList[0].AreaName);
                // Row throws unless exactly one grid row now carries the new name, so this call is
                // itself the check.
                Row("renamed");
            });
        }

        [Fact]
        public void RemeasureShowsTheResultAndStartsANewArea()
        {
            MeasuredWall("remeasured");
            Ui(() =>
            {
                Grid("resultDataGridView", Row("remeasured"), 0, MouseButtons.Right);
                main.Menu("modifyMeasuredArea");
                // Remeasuring turns the result's display back on, empties the area being drawn and
                // enables removal by rectangle.
                Assert.True(Part(1).targetAreaList[0].isDisplay);
                Assert.Empty(main.Field<MeasureArea>("FArea").Points);
                Assert.True(main.Field<ToolStripItem>("selectRemovingAreaWithRectangleToolStripMenuItem").Enabled);
                // A new area is drawn at once, with the tool used before.
                main.Drag(500, 400, 600, 600);
                Assert.True(main.Field<MeasureArea>("FArea").Completed);
            });
        }

        [Fact]
        public void PartClickedInTheGridTakesTheResultAndItsTickShowsIt()
        {
            // The click on part row 2, column 1 falls between drawing and calculating, so this
            // result goes to part 2 and not to part 1 as in the other tests.
            MeasuredWall("ticked", () => Grid("partsColorDataGridView1", 2, 1));
            Ui(() =>
            {
                Assert.Equal("ticked", Assert.Single(Part(2).targetAreaList).AreaName);
                // Column 0 is the display tick. The first click turns isDisplay on and shows the
                // wall at (450,350), and the second turns it off and brings back the hidden
                // colour.
                Color hidden = Screen(450, 350);
                Grid("partsColorDataGridView1", 2, 0);
                Assert.True(Part(2).targetAreaList[0].isDisplay);
                Assert.NotEqual(hidden, Screen(450, 350));
                Grid("partsColorDataGridView1", 2, 0);
                Assert.False(Part(2).targetAreaList[0].isDisplay);
                Assert.Equal(hidden, Screen(450, 350));
            });
        }

        [Fact]
        public void NewPartIsAddedToTheGridAndTheList()
        {
            dialog = f =>
            {
                MainWindowFixture.Find<TextBox>(f, "nameTextBox").Text = "new-part";
                MainWindowFixture.Find<Button>(f, "okButton").PerformClick();
            };
            Ui(() => main.Field<Button>("addNewPartButton").PerformClick());
            // These checks run on the window's thread after Ui returns, once the dialog has
            // closed.
            main.Form.Invoke(new Action(() =>
            {
                List<BuildingPartObject> parts = main.Field<List<BuildingPartObject>>("PartList");
                Assert.Equal("new-part", parts.Last().partName);
                // The new part's ID equals its index, one less than the count, and its name shows
                // in column 1 of the matching grid row.
                Assert.Equal(parts.Count - 1, parts.Last().partID);
                Assert.Equal("new-part", main.Field<DataGridView>("partsColorDataGridView1").Rows[parts.Count - 1].Cells[1].Value);
                Assert.True(main.Field<bool>("NeedSaveInitialPart"));
            }));
        }

        [Fact]
        public void SettingsRenameAndUntickAPartAndWriteThePartFile()
        {
            // The dialog writes the part file next to the program, here the test host.
            string file = Path.Combine(Application.StartupPath, Text("String115"));
            dialog = f =>
            {
                var grid = MainWindowFixture.Find<DataGridView>(f, "displayStatusDataGridView");
                // Clicking row 1, column 3 and then accept renames that part. Clicking row 2,
                // column 0 unticks part 2, as the checks below show.
                Grid(grid, 1, 3);
                MainWindowFixture.Find<TextBox>(f, "textBoxPartName").Text = "renamed-part";
                MainWindowFixture.Find<Button>(f, "buttonAccept").PerformClick();
                Grid(grid, 2, 0);
                MainWindowFixture.Find<Button>(f, "buttonOK").Focus();
                MainWindowFixture.Find<Button>(f, "buttonOK").PerformClick();
            };
            KeepingFile(file, () =>
            {
                Ui(() => main.Field<Button>("buttonUsed").PerformClick());
                main.Form.Invoke(new Action(() =>
                {
                    DataGridView grid = main.Field<DataGridView>("partsColorDataGridView1");
                    Assert.Equal("renamed-part", grid.Rows[1].Cells[1].Value);
                    Assert.Equal(0, Part(2).partUsed);
                    // An unticked part's row is hidden in the main grid.
                    Assert.False(grid.Rows[2].Visible);
                }));
                // The file is read after the dialog has closed, and each of the two edited parts
                // must appear as one comma-separated line.
                string[] lines = File.ReadAllLines(file);
                Assert.Contains("renamed-part,149,38,45,1", lines);
                Assert.Contains(partsBefore[2].partName + ",126,31,50,0", lines);
            });
        }

        [Fact]
        public void PartListIsSavedAsTheDefaultPartFile()
        {
            // The part file is looked up in the current directory here, whereas the settings test
            // uses the startup path.
            string file = Path.Combine(Environment.CurrentDirectory, Text("String115"));
            KeepingFile(file, () =>
            {
                // Emptying the file first means the read below can only see what the save button
                // wrote.
                File.WriteAllText(file, "");
                Ui(() => main.Field<Button>("saveInitialPartButton").PerformClick());
                var read = new List<BuildingPartObject>();
                KSXFileClass.readInitialPart(file, ref read);
                // Names, colours and used flags are joined per part and compared in list order
                // with the copy taken before the test.
                Assert.Equal(partsBefore.Select(p => p.partName + p.partColor + p.partUsed), read.Select(p => p.partName + p.partColor + p.partUsed));
                // Exactly one message box was shown, with the String117 text.
                Assert.Equal(new[] { Text("String117") }, messages);
            });
        }
    }
}
