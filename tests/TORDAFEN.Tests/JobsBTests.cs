using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace TORDAFEN.Tests
{
    // Rotation, reference object and reference size, done in the main window as a user would.
    [Collection("MainWindow")]
    public class JobsBTests
    {
        private readonly MainWindowFixture main;

        public JobsBTests(MainWindowFixture main)
        {
            this.main = main;
        }

        private T Field<T>(string name)
        {
            return (T)main.Field(name);
        }

        private static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        // Runs the action in the window and answers the dialogs it opens: the reference size with
        // width x height, the area result with the name "J19", a message box with the button
        // labelled yesOrNo.
        private void Act(Action act, string width = "3", string height = "2", string yesOrNo = "No")
        {
            main.Form.Invoke(new Action(() =>
            {
                var timer = new Timer { Interval = 100 };
                timer.Tick += delegate
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f != main.Form).ToList())
                    {
                        if (f is DimensionForm)
                        {
                            Find<TextBox>(f, "widthTextBox").Text = width;
                            Find<TextBox>(f, "heightTextBox").Text = height;
                            Find<Button>(f, "okButton").PerformClick();
                        }
                        else if (f is ResultForm)
                        {
                            Find<TextBox>(f, "areaNameTextBox").Text = "J19";
                            Find<Button>(f, "addDataButton").PerformClick();
                        }
                        else if (f.GetType().Name.Contains("MessageBox"))
                        {
                            f.Controls.OfType<Button>().First(b => b.Text.Contains(yesOrNo)).PerformClick();
                        }
                    }
                };
                timer.Start();
                try
                {
                    act();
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

        // White 1200x900 picture with a 300x200 red rectangle at (100,100).
        private void OpenPicture()
        {
            string file = Path.Combine(Path.GetTempPath(), "TORDAFEN-jobs-b.png");
            using (var picture = new Bitmap(1200, 900))
            using (Graphics g = Graphics.FromImage(picture))
            {
                g.Clear(Color.White);
                g.FillRectangle(Brushes.Red, 100, 100, 300, 200);
                picture.Save(file, ImageFormat.Png);
            }
            main.FileToOpen = file;
            Act(() => Menu("openPictureToolStripMenuItem"));
            File.Delete(file);
        }

        // Sends a mouse event to the zoom view at a point of the original picture.
        private void Mouse(string name, int x, int y, MouseButtons button = MouseButtons.Left)
        {
            Point z = Utils.TransformPoint_OrigToZoom(new Point(x, y), Field<double[,]>("TMatrix_OrigToZoomPoints"));
            typeof(Control).GetMethod("On" + name, MainWindowFixture.Any).Invoke(main.Field("pictureBoxZoom"), new object[] { new MouseEventArgs(button, 1, z.X, z.Y, 0) });
        }

        private void Click(int x, int y)
        {
            Mouse("MouseDown", x, y);
            Mouse("MouseClick", x, y);
            Mouse("MouseUp", x, y);
        }

        private void Drag(int x1, int y1, int x2, int y2)
        {
            Mouse("MouseDown", x1, y1);
            Mouse("MouseMove", x2, y2);
            Mouse("MouseUp", x2, y2);
        }

        private string ResultValue(string name)
        {
            return Field<DataGridView>("resultDataGridView").Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == name).Cells[1].Value.ToString();
        }

        [Fact]
        public void DraggingTheRotationHandleBelowTheCentreTurnsThePictureAQuarter()
        {
            OpenPicture();
            main.Form.Invoke(new Action(() =>
            {
                Menu("rotateFreeToolStripMenuItem");
                var zoom = Field<PictureBox>("pictureBoxZoom");
                Point centre = Field<Point>("RefPointToRotate");
                Cursor.Position = zoom.PointToScreen(Field<Point>("NewPointToRotate"));
                Mouse("MouseMove", 0, 0);
                Mouse("MouseDown", 0, 0);
                Cursor.Position = zoom.PointToScreen(new Point(centre.X, centre.Y + 50));
                Mouse("MouseMove", 0, 0);
                Mouse("MouseUp", 0, 0);
                Menu("rotateFreeToolStripMenuItem");
                Assert.Equal(new Size(900, 1200), Field<Bitmap>("SinglePicture").Size);
            }));
        }

        [Fact]
        public void AnUprightReferenceLineTurnsThePictureAQuarter()
        {
            OpenPicture();
            main.Form.Invoke(new Action(() =>
            {
                Menu("rotateByLineToolStripMenuItem");
                Click(600, 100);
                Click(600, 500);
                Click(600, 500);
                Size size = Field<Bitmap>("SinglePicture").Size;
                Assert.InRange(size.Width, 898, 910);
                Assert.InRange(size.Height, 1195, 1202);
                Assert.Equal(-1, Field<int>("FunctionInt"));
            }));
        }

        [Fact]
        public void FourReferencePointsInPhotoModeSetTheScaleAndShowTheStraightenedPicture()
        {
            Act(() => Menu("changePhotoToolStripMenuItem"));
            try
            {
                OpenPicture();
                Act(() =>
                {
                    Menu("selectScaleWithPolygon4ToolStripMenuItem");
                    Click(100, 100);
                    Click(400, 100);
                    Click(400, 300);
                    Click(100, 300);
                });
                main.Form.Invoke(new Action(() =>
                {
                    Assert.Equal("3", Field<TextBox>("textBoxBaseW").Text);
                    Assert.Equal("2", Field<TextBox>("textBoxBaseH").Text);
                    Assert.True(Field<Panel>("panelPerspective").Visible);
                    Assert.NotNull(Field<Bitmap>("PerspPicture"));
                }));
            }
            finally
            {
                Act(() => Menu("changeDrawingToolStripMenuItem"));
            }
        }

        [Fact]
        public void DoublingTheReferenceSizeQuadruplesAStoredArea()
        {
            OpenPicture();
            Act(() =>
            {
                Menu("selectScaleWithRectangleToolStripMenuItem");
                Drag(100, 100, 400, 300);
                Menu("selectMeasuringAreaWithRectangleToolStripMenuItem");
                Drag(500, 400, 900, 800);
                Menu("calculateAreaToolStripMenuItem");
            });
            main.Form.Invoke(new Action(() => Assert.StartsWith("16.00", ResultValue("J19"))));

            Act(() => Field<Button>("scaleChange").PerformClick(), "6", "4", "Yes");
            main.Form.Invoke(new Action(() =>
            {
                Assert.Equal("6", Field<TextBox>("textBoxBaseW").Text);
                Assert.StartsWith("64.00", ResultValue("J19"));
            }));
        }
    }
}
