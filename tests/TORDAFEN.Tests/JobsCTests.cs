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
    public class JobsCTests : IDisposable
    {
        private readonly MainWindowFixture main;
        // How the dialogs are answered: result name and part, removal name, roof view and the
        // texts of the messages shown.
        private string resultName;
        private int resultPart;
        private string resultPartName;
        private string removalName;
        private bool roofFromSide;
        private bool refusing;
        private readonly List<string> messages = new List<string>();

        public JobsCTests(MainWindowFixture main)
        {
            this.main = main;
        }

        // Unsaved results are dropped as a user would ("No" to saving), so that closing the shared
        // window asks nothing.
        public void Dispose()
        {
            Ui(() => typeof(StandardForm).GetMethod("requestUserAttentionForSaving", MainWindowFixture.Any).Invoke(main.Form, new object[] { null, null }));
        }

        private T Field<T>(string name)
        {
            return (T)main.Field(name);
        }

        private static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        private void Answer(Form f)
        {
            if (f is DimensionForm)
            {
                Find<TextBox>(f, "widthTextBox").Text = "2";
                Find<TextBox>(f, "heightTextBox").Text = "1";
                Find<Button>(f, "okButton").PerformClick();
            }
            else if (f is ResultForm && !refusing)
            {
                Find<ComboBox>(f, "partNameComboBox").SelectedIndex = resultPart;
                resultPartName = Find<ComboBox>(f, "partNameComboBox").Text;
                // An empty name is refused with a message first.
                refusing = true;
                Timer message = Answering();
                Find<Button>(f, "addDataButton").PerformClick();
                message.Stop();
                refusing = false;
                Find<TextBox>(f, "areaNameTextBox").Text = resultName;
                if (removalName != null)
                {
                    Find<CheckBox>(f, "checkShowRemovedArea").Checked = true;
                    Find<TextBox>(f, "removedAreaNameTextBox").Text = removalName;
                }
                Find<Button>(f, "addDataButton").PerformClick();
            }
            else if (f is roofTopSideSelectDrawing)
            {
                Find<Button>(f, roofFromSide ? "sideButton" : "topButton").PerformClick();
            }
            else if (f is CalcRoofSettingDialog)
            {
                ListBox angles = Find<ListBox>(f, "angleListBox");
                angles.SelectedIndex = angles.Items.Count - 1;
                Find<Button>(f, "okButton").PerformClick();
            }
            else if (f.GetType().Name.Contains("MessageBox"))
            {
                messages.Add((string)f.GetType().GetField("msgbox_text", MainWindowFixture.Any).GetValue(f));
                // "No" to save and pitch questions, else the only button.
                List<Button> buttons = f.Controls.OfType<Button>().ToList();
                (buttons.FirstOrDefault(b => b.Text.Contains("No")) ?? buttons.First()).PerformClick();
            }
        }

        // A timer that answers the dialogs open, a message shown from a dialog first.
        private Timer Answering()
        {
            var timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                List<Form> open = Application.OpenForms.Cast<Form>().Where(f => f.Visible && f != main.Form).ToList();
                List<Form> shown = open.Where(f => f.GetType().Name.Contains("MessageBox")).ToList();
                foreach (Form f in shown.Count > 0 ? shown : open)
                {
                    Answer(f);
                }
            };
            timer.Start();
            return timer;
        }

        // Runs the steps in the window and answers each dialog they open.
        private void Ui(Action steps)
        {
            main.Form.Invoke(new Action(() =>
            {
                Timer timer = Answering();
                try
                {
                    steps();
                }
                finally
                {
                    timer.Stop();
                }
            }));
        }

        private void Menu(string item)
        {
            Field<ToolStripItem>(item).PerformClick();
        }

        // The mouse event at a point of the original picture, with the pointer there.
        private void Mouse(string name, int x, int y, MouseButtons button = MouseButtons.Left)
        {
            var zoom = Field<PictureBox>("pictureBoxZoom");
            Point z = Utils.TransformPoint_OrigToZoom(new Point(x, y), Field<double[,]>("TMatrix_OrigToZoomPoints"));
            Cursor.Position = zoom.PointToScreen(z);
            typeof(Control).GetMethod("On" + name, MainWindowFixture.Any).Invoke(zoom, new object[] { new MouseEventArgs(button, 1, z.X, z.Y, 0) });
        }

        private void Click(int x, int y, MouseButtons button = MouseButtons.Left)
        {
            Mouse("MouseMove", x, y);
            Mouse("MouseDown", x, y, button);
            Mouse("MouseClick", x, y, button);
            Mouse("MouseUp", x, y, button);
        }

        private void Drag(int x1, int y1, int x2, int y2)
        {
            Mouse("MouseMove", x1 - 20, y1 - 20);
            Mouse("MouseDown", x1, y1);
            Mouse("MouseMove", x2, y2);
            Mouse("MouseUp", x2, y2);
            Mouse("MouseMove", x2 + 20, y2 + 20);
        }

        private void Polygon(string item, params int[] xy)
        {
            if (item != null)
            {
                Menu(item);
            }
            for (int i = 0; i < xy.Length; i += 2)
            {
                Click(xy[i], xy[i + 1]);
            }
            Click(xy[xy.Length - 2], xy[xy.Length - 1], MouseButtons.Right);
        }

        // A white 1200 x 900 picture: a red reference at (100,100) 200 x 100, a blue wall at
        // (400,300) 600 x 500 with a yellow window (500,400) 100 x 200 and a green one
        // (700,400) 200 x 100. It opens in the mode given and gets its 2 m x 1 m reference.
        private void OpenWall(string mode = "changeDrawingToolStripMenuItem")
        {
            string file = Path.Combine(Path.GetTempPath(), "TORDAFEN-jobs-c.png");
            using (var picture = new Bitmap(1200, 900))
            using (Graphics g = Graphics.FromImage(picture))
            {
                g.Clear(Color.White);
                g.FillRectangle(Brushes.Red, 100, 100, 200, 100);
                g.FillRectangle(Brushes.Blue, 400, 300, 600, 500);
                g.FillRectangle(Brushes.Yellow, 500, 400, 100, 200);
                g.FillRectangle(Brushes.Green, 700, 400, 200, 100);
                picture.Save(file, ImageFormat.Png);
            }
            Ui(() => Menu(mode));
            main.FileToOpen = file;
            Ui(() =>
            {
                Menu("openPictureToolStripMenuItem");
                // The pointer starts away from any figure of an earlier test.
                typeof(StandardForm).GetField("IsCursorNearOfPoints", MainWindowFixture.Any).SetValue(main.Form, false);
                Menu("selectScaleWithRectangleToolStripMenuItem");
                Drag(100, 100, 300, 200);
            });
            File.Delete(file);
        }

        private void WallArea()
        {
            Menu("selectMeasuringAreaWithRectangleToolStripMenuItem");
            Drag(400, 300, 1000, 800);
        }

        private DataGridViewRow Row(string name)
        {
            return Field<DataGridView>("resultDataGridView").Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == name);
        }

        private double Value(string name)
        {
            return double.Parse(Row(name).Cells[1].Value.ToString().Split(' ')[0], CultureInfo.InvariantCulture);
        }

        [Fact]
        public void PolygonAreaClosedByRightClickOffersRemovalsAndTheCalculation()
        {
            OpenWall();
            Ui(() =>
            {
                Polygon("selectMeasuringAreaWithPolygonToolStripMenuItem", 400, 300, 1000, 300, 1000, 800);
                var area = Field<MeasureArea>("FArea");
                Assert.IsType<MeasureAreaPolygon>(area);
                Assert.True(area.Completed);
                Assert.Equal(3, area.Points.Count);
                Assert.True(Field<ToolStripItem>("calculateAreaToolStripMenuItem").Enabled);
                Assert.True(Field<ToolStripItem>("selectRemovingAreaWithPolygonToolStripMenuItem").Enabled);
            });
        }

        [Fact]
        public void WindowsMarkedInsideTheWallAreTakenOffAndRegisteredAsTheirPerimeters()
        {
            OpenWall();
            resultName = "J23";
            removalName = "J23w";
            Ui(() =>
            {
                WallArea();
                Menu("selectRemovingAreaWithRectangleToolStripMenuItem");
                Drag(500, 400, 600, 600);
                // The first corner lies outside the wall and is not taken.
                Polygon("selectRemovingAreaWithPolygonToolStripMenuItem", 1100, 850, 700, 400, 900, 400, 900, 500, 700, 500);
                Assert.Equal(4, Field<MeasureRemArea>("FAreaRem").AreaList[1].Points.Count);
                Menu("calculateAreaToolStripMenuItem");
            });
            main.Form.Invoke(new Action(() =>
            {
                Assert.Equal(26.0, Value("J23"), 2);
                Assert.Equal(6.0, Value("J23w_D0"), 2);
                Assert.Equal(6.0, Value("J23w_D1"), 2);
            }));
        }

        [Fact]
        public void RegionPickedAfterTheSegmentationInPhotoModeIsTakenOffTheArea()
        {
            OpenWall("changePhotoToolStripMenuItem");
            resultName = "J24";
            try
            {
                Ui(() =>
                {
                    WallArea();
                    Menu("toolsSegmentationToolStripMenuItem");
                    // The window is usable again once the segmentation has ended.
                    Assert.True(main.Form.Enabled);
                    Menu("selectRemovingAreaWithRegionToolStripMenuItem");
                    Click(550, 500);
                    Menu("calculateAreaToolStripMenuItem");
                });
                main.Form.Invoke(new Action(() => Assert.InRange(Value("J24"), 27.9, 28.1)));
            }
            finally
            {
                Ui(() => Menu("changeDrawingToolStripMenuItem"));
            }
        }

        [Fact]
        public void AreaIsRegisteredUnderTheChosenPartAfterAnEmptyNameIsRefused()
        {
            OpenWall();
            resultName = "J25";
            resultPart = 1;
            Ui(() =>
            {
                WallArea();
                Menu("calculateAreaToolStripMenuItem");
            });
            main.Form.Invoke(new Action(() =>
            {
                Assert.Equal(30.0, Value("J25"), 2);
                Assert.Equal(Field<List<BuildingPartObject>>("PartList").Single(p => p.partName == resultPartName).partID.ToString(), Row("J25").Cells[3].Value.ToString());
                Assert.Contains(Field<System.Resources.ResourceManager>("rm").GetString("String097", CultureClass.culture), messages);
            }));
        }

        [Fact]
        public void RoofAreaSeenFromAboveAtFortyFiveDegreesIsTheAreaOverCos45()
        {
            OpenWall();
            resultName = "J26";
            Ui(() =>
            {
                WallArea();
                Menu("calculateRoofAreaToolStripMenuItem");
            });
            main.Form.Invoke(new Action(() =>
            {
                Assert.Equal(30.0 / Math.Cos(Math.PI / 4), Value("J26"), 2);
                // No closed dialog stays owned by the window (Mono would lay the window out from
                // the finalizer and end the program).
                Assert.DoesNotContain(main.Form.OwnedForms, f => f is CalcRoofSettingDialog || f is DimensionForm);
            }));
        }

        [Fact]
        public void PolylineClosedByRightClickOffersTheDistanceCalculation()
        {
            OpenWall();
            Ui(() =>
            {
                Polygon("selectDistanceWithPolygonToolStripMenuItem", 400, 300, 1000, 300, 1000, 800);
                MeasureLine line = Field<MeasureLineList>("FLineList").GetLastFigure();
                Assert.IsType<MeasurePolyLine>(line);
                Assert.True(line.Completed);
                Assert.Equal(3, line.Points.Count);
                Assert.True(Field<ToolStripItem>("calculateDistanceToolStripMenuItem").Enabled);
            });
        }

        [Fact]
        public void EachLineIsRegisteredWithItsOwnLength()
        {
            OpenWall();
            resultName = "J28";
            Ui(() =>
            {
                Polygon("selectDistanceWithLinesToolStripMenuItem", 400, 300, 1000, 300);
                Polygon(null, 1100, 300, 1100, 800);
                Menu("calculateDistanceToolStripMenuItem");
            });
            main.Form.Invoke(new Action(() =>
            {
                Assert.Equal(6.0, Value("J28_D0"), 2);
                Assert.Equal(5.0, Value("J28_D1"), 2);
            }));
        }

        [Fact]
        public void RoofDistanceSeenFromTheSideAtFortyFiveDegreesLengthensTheUprightPart()
        {
            OpenWall();
            resultName = "J29";
            roofFromSide = true;
            Ui(() =>
            {
                Polygon("selectDistanceWithPolygonToolStripMenuItem", 400, 300, 1000, 300, 1000, 800);
                Menu("calculateRoofDistanceToolStripMenuItem");
            });
            main.Form.Invoke(new Action(() => Assert.Equal(6 + 5 * Math.Sqrt(2), Value("J29_D0"), 2)));
        }

        [Fact]
        public void EscapeTakesBackAPointAndADraggedCornerChangesTheArea()
        {
            OpenWall();
            resultName = "J30";
            Ui(() =>
            {
                Menu("selectMeasuringAreaWithPolygonToolStripMenuItem");
                Click(400, 300);
                Click(1000, 300);
                Click(600, 700);
                typeof(Control).GetMethod("OnKeyUp", MainWindowFixture.Any).Invoke(main.Form, new object[] { new KeyEventArgs(Keys.Escape) });
                Click(1000, 800);
                Click(1000, 800, MouseButtons.Right);
                Mouse("MouseMove", 1000, 300);
                Mouse("MouseDown", 1000, 300);
                Mouse("MouseMove", 900, 300);
                Mouse("MouseUp", 900, 300);
                Mouse("MouseMove", 700, 600);
                Menu("calculateAreaToolStripMenuItem");
            });
            // The triangle (400,300) (900,300) (1000,800): 500 x 500 / 2 pixels.
            main.Form.Invoke(new Action(() => Assert.Equal(12.5, Value("J30"), 2)));
        }
    }
}
