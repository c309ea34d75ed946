/*
 * Opens a generated picture in the shared main window. It checks rotation by a dragged handle and
 * by a reference line, loading a saved reference into a view, four-point scaling in photo mode,
 * and recalculation of stored areas after the reference size changes. Act wraps each user action
 * in the fixture's Ui call and answers the dimension, result and message dialogs. Tests whose
 * steps open no dialog run them directly through main.Form.Invoke instead.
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
    // Rotation, reference object and reference size, done in the main window as a user would.
    [Collection("MainWindow")]
    public class RotationAndReferenceTests
    {
        private readonly MainWindowFixture main;

        public RotationAndReferenceTests(MainWindowFixture main)
        {
            this.main = main;
        }

        // Runs the action in the window and answers the dialogs it opens: the reference size with
        // width x height, the area result with the name "area", a message box with the button
        // labelled yesOrNo.
        private void Act(Action act, string width = "3", string height = "2", string yesOrNo = "No")
        {
            main.Ui(act, f =>
            {
                if (f is DimensionForm)
                {
                    MainWindowFixture.Find<TextBox>(f, "widthTextBox").Text = width;
                    MainWindowFixture.Find<TextBox>(f, "heightTextBox").Text = height;
                    MainWindowFixture.Find<Button>(f, "okButton").PerformClick();
                }
                else if (f is ResultForm)
                {
                    MainWindowFixture.Find<TextBox>(f, "areaNameTextBox").Text = "area";
                    MainWindowFixture.Find<Button>(f, "addDataButton").PerformClick();
                }
                else if (f.GetType().Name.Contains("MessageBox"))
                {
                    // First throws if no button caption contains yesOrNo, which fails the test.
                    f.Controls.OfType<Button>().First(b => b.Text.Contains(yesOrNo)).PerformClick();
                }
            });
        }

        // White 1200x900 picture with a 300x200 red rectangle at (100,100).
        private void OpenPicture()
        {
            string file = Path.Combine(Path.GetTempPath(), "TORDAFEN-red-rectangle.png");
            using (var picture = new Bitmap(1200, 900))
            using (Graphics g = Graphics.FromImage(picture))
            {
                g.Clear(Color.White);
                g.FillRectangle(Brushes.Red, 100, 100, 300, 200);
                picture.Save(file, ImageFormat.Png);
            }
            // The path is handed to the fixture before the open menu is used.
            main.FileToOpen = file;
            Act(() => main.Menu("openPictureToolStripMenuItem"));
            // The pointer starts away from any figure of an earlier test.
            main.Set("IsCursorNearOfPoints", false);
            File.Delete(file);
        }

        private string ResultValue(string name)
        {
            return main.Field<DataGridView>("resultDataGridView").Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == name).Cells[1].Value.ToString();
        }

        [Fact]
        public void DraggingTheRotationHandleBelowTheCentreTurnsThePictureAQuarter()
        {
            OpenPicture();
            main.Form.Invoke(new Action(() =>
            {
                main.Menu("rotateFreeToolStripMenuItem");
                // RefPointToRotate is the centre and NewPointToRotate the handle. Dragging the
                // handle to 50 pixels straight below the centre should swap 1200x900 to 900x1200.
                Point centre = main.Field<Point>("RefPointToRotate");
                Point handle = main.Field<Point>("NewPointToRotate");
                main.Mouse("MouseMove", handle);
                main.Mouse("MouseDown", handle);
                main.Mouse("MouseMove", new Point(centre.X, centre.Y + 50));
                main.Mouse("MouseUp", new Point(centre.X, centre.Y + 50));
                main.Menu("rotateFreeToolStripMenuItem");
                Assert.Equal(new Size(900, 1200), main.Field<Bitmap>("SinglePicture").Size);
            }));
        }

        [Fact]
        public void AnUprightReferenceLineTurnsThePictureAQuarter()
        {
            OpenPicture();
            main.Form.Invoke(new Action(() =>
            {
                main.Menu("rotateByLineToolStripMenuItem");
                // A left click places the line's first point and a right click its last. The
                // upright line from (600,100) to (600,500) turns the picture a quarter, and the
                // ranges allow a few pixels of slack in the turned size.
                main.Click(600, 100);
                main.Click(600, 500, MouseButtons.Right);
                Size size = main.Field<Bitmap>("SinglePicture").Size;
                Assert.InRange(size.Width, 898, 910);
                Assert.InRange(size.Height, 1195, 1202);
                // FunctionInt is back at -1 once the line has been used.
                Assert.Equal(-1, main.Field<int>("FunctionInt"));
            }));
        }

        [Fact]
        public void ALineWhoseOnlyPointIsTakenBackWithEscapeIsDrawnAgainAndTurnsThePicture()
        {
            OpenPicture();
            main.Form.Invoke(new Action(() =>
            {
                main.Menu("rotateByLineToolStripMenuItem");
                main.Click(600, 100);
                // Escape is sent through the protected OnKeyUp by reflection, taking back the
                // first point before the same point is clicked again.
                typeof(Control).GetMethod("OnKeyUp", MainWindowFixture.Any).Invoke(main.Form, new object[] { new KeyEventArgs(Keys.Escape) });
                main.Click(600, 100);
                main.Click(600, 500, MouseButtons.Right);
                Size size = main.Field<Bitmap>("SinglePicture").Size;
                Assert.InRange(size.Width, 898, 910);
                Assert.InRange(size.Height, 1195, 1202);
            }));
        }

        [Fact]
        public void ASavedReferenceLoadedIntoAViewBelongsToThatView()
        {
            var saved = new MeasureObjectPolygon4(Color.Red);
            foreach (Point corner in new[] { new Point(100, 100), new Point(400, 100), new Point(400, 300), new Point(100, 300) })
            {
                saved.AddPoint(corner.X, corner.Y);
            }
            saved.Width = 3;
            saved.Height = 2;
            // Argument array for the private initializer: index 0 holds the saved references, 1
            // the parts and 7 the view. The method fills index 2 as an out or ref argument, which
            // is read back below.
            object[] sets = { new List<MeasureObject> { saved }, main.Field("PartList"), null, null, null, null, null, ViewType.East };
            main.Form.Invoke(new Action(() => typeof(StandardForm).GetMethod("initializeOALWithBaseAndPartList", MainWindowFixture.Any).Invoke(main.Form, sets)));
            var loaded = (MeasureObject)sets[2];
            Assert.Equal(ViewType.East, loaded.View);
            Assert.Equal(4, loaded.Points.Count);
        }

        [Fact]
        public void FourReferencePointsInPhotoModeSetTheScaleAndShowTheStraightenedPicture()
        {
            // Photo mode is switched on first and switched back to drawing mode in finally, so
            // later tests in the collection start in drawing mode.
            Act(() => main.Menu("changePhotoToolStripMenuItem"));
            try
            {
                OpenPicture();
                Act(() =>
                {
                    main.Menu("selectScaleWithPolygon4ToolStripMenuItem");
                    // Clicking the four corners of the red rectangle leads to the dimension
                    // dialog, which Act answers with the default 3 by 2.
                    main.Click(100, 100);
                    main.Click(400, 100);
                    main.Click(400, 300);
                    main.Click(100, 300);
                });
                main.Form.Invoke(new Action(() =>
                {
                    Assert.Equal("3", main.Field<TextBox>("textBoxBaseW").Text);
                    Assert.Equal("2", main.Field<TextBox>("textBoxBaseH").Text);
                    Assert.True(main.Field<Panel>("panelPerspective").Visible);
                    Assert.NotNull(main.Field<Bitmap>("PerspPicture"));
                }));
            }
            finally
            {
                Act(() => main.Menu("changeDrawingToolStripMenuItem"));
            }
        }

        [Fact]
        public void DoublingTheReferenceSizeQuadruplesAStoredArea()
        {
            OpenPicture();
            Act(() =>
            {
                main.Menu("selectScaleWithRectangleToolStripMenuItem");
                // The 300x200-pixel reference set as 3 x 2 makes 100 pixels per unit, so the
                // 400x400 area measures 4 x 4 = 16.00.
                main.Drag(100, 100, 400, 300);
                main.Menu("selectMeasuringAreaWithRectangleToolStripMenuItem");
                main.Drag(500, 400, 900, 800);
                main.Menu("calculateAreaToolStripMenuItem");
            });
            main.Form.Invoke(new Action(() => Assert.StartsWith("16.00", ResultValue("area"))));

            // scaleChange with 6 by 4 and Yes in the message box makes each pixel count twice as
            // long, so the same area becomes 8 x 8 = 64.00.
            Act(() => main.Field<Button>("scaleChange").PerformClick(), "6", "4", "Yes");
            main.Form.Invoke(new Action(() =>
            {
                Assert.Equal("6", main.Field<TextBox>("textBoxBaseW").Text);
                Assert.StartsWith("64.00", ResultValue("area"));
            }));
        }
    }
}
