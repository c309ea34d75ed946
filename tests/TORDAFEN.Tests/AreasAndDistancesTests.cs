/*
 * Drives the shared main window through MainWindowFixture to check area, removal, region and
 * distance measurements end to end. Each test first sets the answer fields: result name, part,
 * removal name and roof view. It then runs its steps through Ui, so that Answer, called for each
 * dialog the steps open, reads those fields. Answer enters 2 x 1 into the dimension form, fills
 * and submits the result form, picks the roof view and angle, and records and closes message
 * boxes. Once the steps end, results are read back from the result grid by name on the window's
 * thread through Form.Invoke.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace TORDAFEN.Tests
{
    // Areas, removals, regions, distances and their results, measured in the main window as a user
    // would: a 2 m x 1 m reference over 200 x 100 pixels, so 100 pixels are 1 m.
    [Collection("MainWindow")]
    public class AreasAndDistancesTests : IDisposable
    {
        /// <summary>
        /// Shared by the tests of the "MainWindow" collection, so mode, results and tools left in
        /// the window carry into the next test unless a test puts them back.
        /// </summary>
        private readonly MainWindowFixture main;
        // How the dialogs are answered: result name and part, removal name, roof view and the
        // texts of the messages shown.
        private string resultName;
        private int resultPart;
        /// <summary>
        /// Set by Answer from the combo box text after resultPart is selected, so a test can find
        /// the chosen part by name.
        /// </summary>
        private string resultPartName;
        private string removalName;
        /// <summary>
        /// True presses the side-view button of the roof view dialog, false the top-view button.
        /// </summary>
        private bool roofFromSide;
        /// <summary>
        /// True while the first submission of the result form, with an empty name, is pending; it
        /// keeps Answer from filling a result form again and sends the refusal to the message box
        /// branch.
        /// </summary>
        private bool refusing;
        /// <summary>
        /// Whether the result form's warning label was visible when the form opened, read before
        /// anything is changed.
        /// </summary>
        private bool warned;
        /// <summary>
        /// Texts of the message boxes Answer closes, in order; a new list for each test instance.
        /// </summary>
        private readonly List<string> messages = new List<string>();

        public AreasAndDistancesTests(MainWindowFixture main)
        {
            this.main = main;
        }

        // Unsaved results are dropped as a user would ("No" to saving), so that closing the shared
        // window asks nothing.
        public void Dispose()
        {
            // Run through Ui so that the saving question it raises is closed by Answer's message
            // box branch, which presses "No".
            Ui(() => typeof(StandardForm).GetMethod("requestUserAttentionForSaving", MainWindowFixture.Any).Invoke(main.Form, new object[] { null, null }));
        }

        /// <summary>
        /// Handles one dialog by its type; forms of any other type, apart from message boxes, are
        /// left untouched.
        /// </summary>
        private void Answer(Form f)
        {
            if (f is DimensionForm)
            {
                // With the 200 x 100 pixel scale rectangle, 2 m x 1 m gives 100 pixels per metre,
                // which every expected value below relies on.
                MainWindowFixture.Find<TextBox>(f, "widthTextBox").Text = "2";
                MainWindowFixture.Find<TextBox>(f, "heightTextBox").Text = "1";
                MainWindowFixture.Find<Button>(f, "okButton").PerformClick();
            }
            else if (f is ResultForm && !refusing)
            {
                warned = MainWindowFixture.Find<Label>(f, "labelWarning").Visible;
                MainWindowFixture.Find<ComboBox>(f, "partNameComboBox").SelectedIndex = resultPart;
                resultPartName = MainWindowFixture.Find<ComboBox>(f, "partNameComboBox").Text;
                // An empty name is refused with a message first.
                refusing = true;
                // The refusal comes while addDataButton's click is still running, so its message
                // box is answered through the timer from main.Answering, and with refusing set
                // that nested Answer call skips this branch.
                Timer message = main.Answering(Answer);
                MainWindowFixture.Find<Button>(f, "addDataButton").PerformClick();
                message.Stop();
                refusing = false;
                // Second submission, now with the real name; this one registers the result.
                MainWindowFixture.Find<TextBox>(f, "areaNameTextBox").Text = resultName;
                // Only tests that set removalName turn on the removed-area option and name the
                // removals.
                if (removalName != null)
                {
                    MainWindowFixture.Find<CheckBox>(f, "checkShowRemovedArea").Checked = true;
                    MainWindowFixture.Find<TextBox>(f, "removedAreaNameTextBox").Text = removalName;
                }
                MainWindowFixture.Find<Button>(f, "addDataButton").PerformClick();
            }
            else if (f is roofTopSideSelectDrawing)
            {
                MainWindowFixture.Find<Button>(f, roofFromSide ? "sideButton" : "topButton").PerformClick();
            }
            else if (f is CalcRoofSettingDialog)
            {
                ListBox angles = MainWindowFixture.Find<ListBox>(f, "angleListBox");
                // Takes the last angle in the list; the roof expectations (1/cos 45° and √2)
                // assume that entry is 45 degrees.
                angles.SelectedIndex = angles.Items.Count - 1;
                MainWindowFixture.Find<Button>(f, "okButton").PerformClick();
            }
            else if (f.GetType().Name.Contains("MessageBox"))
            {
                // The text is read from the form's private msgbox_text field by reflection.
                messages.Add((string)f.GetType().GetField("msgbox_text", MainWindowFixture.Any).GetValue(f));
                // "No" to save and pitch questions, else the only button.
                List<Button> buttons = f.Controls.OfType<Button>().ToList();
                (buttons.FirstOrDefault(b => b.Text.Contains("No")) ?? buttons.First()).PerformClick();
            }
        }

        // Runs the steps in the window and answers each dialog they open.
        private void Ui(Action steps)
        {
            // Answer is handed to main.Ui as the dialog handler, so dialogs opened by the steps
            // are answered while the steps run.
            main.Ui(steps, Answer);
        }

        /// <summary>
        /// Left-clicks each (x, y) pair in turn, then right-clicks the last point to close the
        /// figure, which adds no corner: three pairs give three points, as the polygon and polyline
        /// tests check. A null item keeps the current tool, so another figure of the same kind can
        /// follow. xy needs at least one pair and an even count.
        /// </summary>
        private void Polygon(string item, params int[] xy)
        {
            if (item != null)
            {
                main.Menu(item);
            }
            for (int i = 0; i < xy.Length; i += 2)
            {
                main.Click(xy[i], xy[i + 1]);
            }
            main.Click(xy[xy.Length - 2], xy[xy.Length - 1], MouseButtons.Right);
        }

        private void OpenWall(string mode = "changeDrawingToolStripMenuItem")
        {
            main.OpenWall(Answer, mode);
        }

        /// <summary>
        /// Drags the measuring rectangle over 600 x 500 pixels, which at 100 pixels per metre is 6
        /// m x 5 m, so the wall is 30 m² before removals.
        /// </summary>
        private void WallArea()
        {
            main.Menu("selectMeasuringAreaWithRectangleToolStripMenuItem");
            main.Drag(400, 300, 1000, 800);
        }

        private DataGridViewRow Row(string name)
        {
            // Single throws unless exactly one row carries the name, so each test needs a result
            // name of its own; cell 0 holds the name.
            return main.Field<DataGridView>("resultDataGridView").Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == name);
        }

        private double Value(string name)
        {
            // Cell 1's text is cut at the first space and the leading number is parsed with the
            // invariant culture, so a "." decimal reads the same under any system culture.
            return double.Parse(Row(name).Cells[1].Value.ToString().Split(' ')[0], CultureInfo.InvariantCulture);
        }

        [Fact]
        public void PolygonAreaClosedByRightClickOffersRemovalsAndTheCalculation()
        {
            OpenWall();
            Ui(() =>
            {
                Polygon("selectMeasuringAreaWithPolygonToolStripMenuItem", 400, 300, 1000, 300, 1000, 800);
                var area = main.Field<MeasureArea>("FArea");
                Assert.IsType<MeasureAreaPolygon>(area);
                Assert.True(area.Completed);
                Assert.Equal(3, area.Points.Count);
                Assert.True(main.Field<ToolStripItem>("calculateAreaToolStripMenuItem").Enabled);
                Assert.True(main.Field<ToolStripItem>("selectRemovingAreaWithPolygonToolStripMenuItem").Enabled);
            });
        }

        [Fact]
        public void WindowsMarkedInsideTheWallAreTakenOffAndRegisteredAsTheirPerimeters()
        {
            OpenWall();
            resultName = "wall";
            removalName = "window";
            Ui(() =>
            {
                WallArea();
                main.Menu("selectRemovingAreaWithRectangleToolStripMenuItem");
                // A rectangle removal of 100 x 200 pixels, that is 1 m x 2 m, or 2 m².
                main.Drag(500, 400, 600, 600);
                // The first corner lies outside the wall and is not taken.
                Polygon("selectRemovingAreaWithPolygonToolStripMenuItem", 1100, 850, 700, 400, 900, 400, 900, 500, 700, 500);
                // The four corners kept span 200 x 100 pixels, 2 m x 1 m, another 2 m².
                Assert.Equal(4, main.Field<MeasureRemArea>("FAreaRem").AreaList[1].Points.Count);
                main.Menu("calculateAreaToolStripMenuItem");
            });
            main.Form.Invoke(new Action(() =>
            {
                // 30 m² less the two 2 m² windows gives 26; each window row holds its perimeter, 2
                // × (1 + 2) = 6 m.
                Assert.Equal(26.0, Value("wall"), 2);
                Assert.Equal(6.0, Value("window_D0"), 2);
                Assert.Equal(6.0, Value("window_D1"), 2);
                // Registering the perimeters leaves the windows' own corners as they were.
                MeasureRemArea removed = main.Field<List<BuildingPartObject>>("PartList").SelectMany(p => p.removeAreaList).Last();
                Assert.Equal(new[] { 4, 4 }, removed.AreaList.Select(a => a.Points.Count));
            }));
        }

        [Fact]
        public void RegionPickedAfterTheSegmentationInPhotoModeIsTakenOffTheArea()
        {
            // Photo mode is entered here and left in the finally block, because the window is
            // shared with tests that work in drawing mode.
            OpenWall("changePhotoToolStripMenuItem");
            resultName = "segmented";
            try
            {
                Ui(() =>
                {
                    WallArea();
                    main.Menu("toolsSegmentationToolStripMenuItem");
                    // The window is usable again once the segmentation has ended.
                    Assert.True(main.Form.Enabled);
                    main.Menu("selectRemovingAreaWithRegionToolStripMenuItem");
                    // The region picked at (550, 500) lies inside the 30 m² wall area; the check
                    // below allows 27.9 to 28.1, so about 2 m² comes off.
                    main.Click(550, 500);
                    main.Menu("calculateAreaToolStripMenuItem");
                });
                main.Form.Invoke(new Action(() => Assert.InRange(Value("segmented"), 27.9, 28.1)));
            }
            finally
            {
                Ui(() => main.Menu("changeDrawingToolStripMenuItem"));
            }
        }

        [Fact]
        public void AreaIsRegisteredUnderTheChosenPartAfterAnEmptyNameIsRefused()
        {
            OpenWall();
            resultName = "chosen-part";
            // Index 1 of the part combo box, the second part; Answer records its name so that the
            // row's part ID can be checked.
            resultPart = 1;
            Ui(() =>
            {
                WallArea();
                main.Menu("calculateAreaToolStripMenuItem");
            });
            main.Form.Invoke(new Action(() =>
            {
                // Nothing is removed, so the value is the full 6 m x 5 m.
                Assert.Equal(30.0, Value("chosen-part"), 2);
                // Cell 3 of the result row must hold the ID of the part whose name Answer
                // recorded.
                Assert.Equal(main.Field<List<BuildingPartObject>>("PartList").Single(p => p.partName == resultPartName).partID.ToString(), Row("chosen-part").Cells[3].Value.ToString());
                // The refusal of the empty name must have shown the String097 resource text in the
                // program's culture.
                Assert.Contains(main.Field<System.Resources.ResourceManager>("rm").GetString("String097", CultureClass.culture), messages);
            }));
        }

        [Fact]
        public void RoofAreaSeenFromAboveAtFortyFiveDegreesIsTheAreaOverCos45()
        {
            OpenWall();
            resultName = "roof";
            Ui(() =>
            {
                WallArea();
                main.Menu("calculateRoofAreaToolStripMenuItem");
            });
            main.Form.Invoke(new Action(() =>
            {
                // From above, the 30 m² plan area is divided by cos 45°, about 42.43 m².
                Assert.Equal(30.0 / Math.Cos(Math.PI / 4), Value("roof"), 2);
                // No closed dialog stays owned by the window (Mono would lay the window out from
                // the finalizer and end the program).
                Assert.DoesNotContain(main.Form.OwnedForms, f => f is CalcRoofSettingDialog || f is DimensionForm);
            }));
        }

        [Fact]
        public void RoofAreaOfTheNorthElevationWarnsOfItsOwnOverlappingRemovals()
        {
            OpenWall();
            // The wall picture becomes the north elevation, measured in its own view.
            main.Ui(() => main.Menu("openNSEWPictureToolStripMenuItem"), f =>
            {
                // Dialogs other than the north, south, east and west picture form go to the usual
                // Answer.
                if (!(f is createNSEWForm))
                {
                    Answer(f);
                    return;
                }
                MainWindowFixture.Find<PictureBox>(f, "pictureBoxN").Image = MainWindowFixture.Wall();
                ((createNSEWForm)f).NImageChanged = true;
                MainWindowFixture.Find<Button>(f, "buttonOK").PerformClick();
            });
            resultName = "north-roof";
            Ui(() =>
            {
                // Switches to the north view, which gets its own scale: the 200 x 100 pixel drag
                // is answered with 2 x 1 by Answer.
                main.Menu("toolStripButtonN");
                main.Set("IsCursorNearOfPoints", false);
                main.Menu("selectScaleWithRectangleToolStripMenuItem");
                main.Drag(100, 100, 300, 200);
                WallArea();
                main.Menu("selectRemovingAreaWithRectangleToolStripMenuItem");
                // The two removal rectangles overlap over 50 x 150 pixels (550–600 across, 450–600
                // down), the overlap the warning must report.
                main.Drag(500, 400, 600, 600);
                main.Drag(550, 450, 650, 650);
                main.Menu("calculateRoofAreaToolStripMenuItem");
            });
            // warned was taken from the result form's labelWarning as the form opened.
            Assert.True(warned);
        }

        [Fact]
        public void RemovalPolygonOnTheFullPictureFollowsTheGivenAreaAndClosesTheGivenSet()
        {
            // Away from the other tests' figures, so no set of the single view holds these points.
            var area = new MeasureAreaPolygon(Color.Blue);
            // A 300 x 380 pixel rectangle, closed by Complete; every removal click below falls
            // inside it.
            foreach (Point corner in new[] { new Point(50, 500), new Point(350, 500), new Point(350, 880), new Point(50, 880) })
            {
                area.AddPoint(corner.X, corner.Y);
            }
            area.Complete();
            var removal = new MeasureRemAreaPolygon();
            // Argument array for the pictureBoxImage_Process…_OALR handlers: slot 0 is the picture
            // box, 1 the mouse event, 3 the area and 4 the removal, and the other slots stay null.
            // The same array is reused, so each call overwrites only slots 0 and 1.
            object[] sets = { null, null, null, area, removal, null, null };
            Action<string, int, int, MouseButtons> mouse = (handler, x, y, button) =>
            {
                sets[0] = main.Field("pictureBoxImage");
                sets[1] = new MouseEventArgs(button, 1, x, y, 0);
                // The handlers are private, so they are found by name through reflection with the
                // MainWindowFixture.Any binding flags.
                typeof(StandardForm).GetMethod("pictureBoxImage_Process" + handler + "_OALR", MainWindowFixture.Any).Invoke(main.Form, sets);
            };
            Ui(() =>
            {
                main.Set("FunctionInt", 3);
                main.Set("IsCursorNearOfPoints", false);
                mouse("MouseClick", 100, 550, MouseButtons.Left);
                mouse("MouseClick", 300, 550, MouseButtons.Left);
                mouse("MouseMove", 200, 700, MouseButtons.None);
                // A move only updates the open polygon's cursor point and adds no corner.
                Assert.Equal(new Point(200, 700), ((MeasureAreaPolygon)removal.GetLastArea()).CursorPoint);
                mouse("MouseClick", 300, 850, MouseButtons.Left);
                // The right click on the last corner closes the polygon without adding that corner
                // again, so three left clicks give three points.
                mouse("MouseClick", 300, 850, MouseButtons.Right);
                main.Set("FunctionInt", -1);
                Assert.True(removal.Completed);
                Assert.Equal(3, removal.GetLastArea().Points.Count);
            });
        }

        [Fact]
        public void PolylineClosedByRightClickOffersTheDistanceCalculation()
        {
            OpenWall();
            Ui(() =>
            {
                Polygon("selectDistanceWithPolygonToolStripMenuItem", 400, 300, 1000, 300, 1000, 800);
                MeasureLine line = main.Field<MeasureLineList>("FLineList").GetLastFigure();
                Assert.IsType<MeasurePolyLine>(line);
                Assert.True(line.Completed);
                Assert.Equal(3, line.Points.Count);
                Assert.True(main.Field<ToolStripItem>("calculateDistanceToolStripMenuItem").Enabled);
            });
        }

        [Fact]
        public void EachLineIsRegisteredWithItsOwnLength()
        {
            OpenWall();
            resultName = "line";
            Ui(() =>
            {
                // The first line is 600 pixels across, 6 m; the next call keeps the tool and draws
                // a 500 pixel, 5 m upright line, and each line gets its own row.
                Polygon("selectDistanceWithLinesToolStripMenuItem", 400, 300, 1000, 300);
                Polygon(null, 1100, 300, 1100, 800);
                main.Menu("calculateDistanceToolStripMenuItem");
            });
            main.Form.Invoke(new Action(() =>
            {
                Assert.Equal(6.0, Value("line_D0"), 2);
                Assert.Equal(5.0, Value("line_D1"), 2);
            }));
        }

        [Fact]
        public void RoofDistanceSeenFromTheSideAtFortyFiveDegreesLengthensTheUprightPart()
        {
            OpenWall();
            resultName = "roof-line";
            // Makes Answer press the side-view button.
            roofFromSide = true;
            Ui(() =>
            {
                Polygon("selectDistanceWithPolygonToolStripMenuItem", 400, 300, 1000, 300, 1000, 800);
                main.Menu("calculateRoofDistanceToolStripMenuItem");
            });
            // Seen from the side at 45°, the 6 m level part stays as it is and the 5 m upright
            // part becomes 5√2, about 7.07 m, for about 13.07 m in all.
            main.Form.Invoke(new Action(() => Assert.Equal(6 + 5 * Math.Sqrt(2), Value("roof-line_D0"), 2)));
        }

        [Fact]
        public void EscapeTakesBackAPointAndADraggedCornerChangesTheArea()
        {
            OpenWall();
            resultName = "triangle";
            Ui(() =>
            {
                main.Menu("selectMeasuringAreaWithPolygonToolStripMenuItem");
                main.Click(400, 300);
                main.Click(1000, 300);
                main.Click(600, 700);
                // OnKeyUp is protected, so Escape is raised on the window by reflection; it takes
                // back the last point, (600, 700).
                typeof(Control).GetMethod("OnKeyUp", MainWindowFixture.Any).Invoke(main.Form, new object[] { new KeyEventArgs(Keys.Escape) });
                // (1000, 800) becomes the third corner, and the right click there closes the
                // triangle.
                main.Click(1000, 800);
                main.Click(1000, 800, MouseButtons.Right);
                // The cursor is first brought over the corner at (1000, 300), so that the press
                // grabs that corner and the release leaves it at (900, 300).
                main.Mouse("MouseMove", 1000, 300);
                main.Mouse("MouseDown", 1000, 300);
                main.Mouse("MouseMove", 900, 300);
                main.Mouse("MouseUp", 900, 300);
                main.Mouse("MouseMove", 700, 600);
                main.Menu("calculateAreaToolStripMenuItem");
            });
            // The triangle (400,300) (900,300) (1000,800): 500 x 500 / 2 pixels.
            main.Form.Invoke(new Action(() => Assert.Equal(12.5, Value("triangle"), 2)));
        }
    }
}
