/*
 * Drives the shared main window through picture loading, the four elevation views, cutting, modes,
 * zoom, scrolling, panel visibility, a reference object, language and rotation. Every step runs on
 * the window's thread through Ui, which wraps MainWindowFixture.Ui. Message boxes are declined,
 * and any other dialog goes to an optional callback until the callback reports that it handled
 * one. Pictures are made in memory, saved to temp files and opened from the File menu, with the
 * fixture answering the file dialog. Results are read back from the window's fields by reflection.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace TORDAFEN.Tests
{
    // Pictures, views, zoom, mode, language and rotation, run in the one main window.
    [Collection("MainWindow")]
    public class PicturesAndViewsTests
    {
        private readonly MainWindowFixture main;

        public PicturesAndViewsTests(MainWindowFixture main)
        {
            this.main = main;
        }

        private object Call(string method, params object[] arguments)
        {
            // Chooses the window's method by name and argument count; Single throws if no overload
            // or more than one has that count.
            return typeof(StandardForm).GetMethods(MainWindowFixture.Any).Single(m => m.Name == method && m.GetParameters().Length == arguments.Length).Invoke(main.Form, arguments);
        }

        // Raises a control's event (OnMouseDown, OnScroll, ...) as the control itself would.
        private static void Raise(Control control, string onEvent, EventArgs e)
        {
            // The method is looked up by the runtime type of e, so the overload that takes exactly
            // that argument type is chosen.
            control.GetType().GetMethod(onEvent, MainWindowFixture.Any, null, new[] { e.GetType() }, null).Invoke(control, new object[] { e });
        }

        private static MouseEventArgs Mouse(int x, int y, int delta = 0)
        {
            // Left button and one click; delta is the wheel amount, where 120 is one notch.
            return new MouseEventArgs(MouseButtons.Left, 1, x, y, delta);
        }

        // Runs the action on the window's thread; a message box it opens (a save prompt left by
        // another test's results) is answered No, and the form the answer callback finds is
        // answered by it.
        private void Ui(Action action, Func<Form, bool> answer = null)
        {
            main.Ui(action, open =>
            {
                if (open.GetType().Name.Contains("MessageBox"))
                {
                    // The No button if there is one, otherwise the first button, so a save
                    // question is declined.
                    Button[] buttons = open.Controls.OfType<Button>().ToArray();
                    (buttons.FirstOrDefault(b => b.DialogResult == DialogResult.No) ?? buttons.First()).PerformClick();
                }
                else if (answer != null && answer(open))
                {
                    // Once the callback has handled a dialog it is dropped, so it answers at most
                    // one form per call even though the timer keeps ticking.
                    answer = null;
                }
            });
        }

        // A 400 x 300 white picture with a red block from (50, 50) to (150, 150).
        private void OpenPicture()
        {
            // A fixed temp name. Ui returns only after the open command has run on the window's
            // thread, so the file can be deleted right after.
            string file = Path.Combine(Path.GetTempPath(), "TORDAFEN-red-block.png");
            using (var picture = new Bitmap(400, 300))
            using (Graphics g = Graphics.FromImage(picture))
            {
                g.Clear(Color.White);
                g.FillRectangle(Brushes.Red, 50, 50, 100, 100);
                picture.Save(file, ImageFormat.Png);
            }
            // The fixture's timer types this path into the next file dialog and then clears it.
            main.FileToOpen = file;
            Ui(() => main.Menu("openPictureToolStripMenuItem"));
            File.Delete(file);
        }

        /// <summary>
        /// One colour over the whole 200 x 150 picture, so any pixel tells which picture a view
        /// shows.
        /// </summary>
        private static Bitmap Plain(Color color)
        {
            var picture = new Bitmap(200, 150);
            using (Graphics g = Graphics.FromImage(picture))
                g.Clear(color);
            return picture;
        }

        // Gives the four-elevation dialog a picture for each named box ("N", "E", ...) and OK.
        private void LoadElevations(params Tuple<string, Color>[] views)
        {
            // The menu opens the four-elevation dialog; the callback below fills it in.
            Ui(() => main.Menu("openNSEWPictureToolStripMenuItem"), open =>
            {
                // Returning false keeps the callback waiting for the elevation form itself.
                if (!(open is createNSEWForm))
                    return false;
                foreach (var view in views)
                {
                    ((PictureBox)typeof(createNSEWForm).GetField("pictureBox" + view.Item1, MainWindowFixture.Any).GetValue(open)).Image = Plain(view.Item2);
                    // Field names are built from the box letter, for example pictureBoxN and
                    // NImageChanged. The flag is set together with the image.
                    typeof(createNSEWForm).GetField(view.Item1 + "ImageChanged").SetValue(open, true);
                }
                ((Button)typeof(createNSEWForm).GetField("buttonOK", MainWindowFixture.Any).GetValue(open)).PerformClick();
                return true;
            });
        }

        private static bool Same(Color expected, Color actual)
        {
            // Compared as ARGB values because Color equality also compares names, so Color.Red and
            // a red pixel read back from a bitmap are not Equal.
            return expected.ToArgb() == actual.ToArgb();
        }

        [Fact]
        public void FourElevationPicturesGoToTheirViewsAndTheCompositeShowsEastTopLeftNorthBottomRight()
        {
            // A perspective picture is set first, so the check below can show that loading
            // elevations clears it.
            Ui(() => main.Set("PerspPicture", Plain(Color.Blue)));
            LoadElevations(Tuple.Create("N", Color.Orange), Tuple.Create("E", Color.Red));
            Ui(() =>
            {
                Assert.Null(main.Field("PerspPicture"));
                Assert.True(Same(Color.Orange, main.Field<Bitmap>("NorthPicture").GetPixel(5, 5)));
                Assert.True(Same(Color.Red, main.Field<Bitmap>("EastPicture").GetPixel(5, 5)));
                Assert.Equal("All", main.Field("CurrentViewType").ToString());
                Bitmap all = main.Field<Bitmap>("ActualPicture");
                // The pixels checked are 5 in from the top-left corner (East, red) and 5 in from
                // the bottom-right corner (North, orange).
                Assert.True(Same(Color.Red, all.GetPixel(5, 5)));
                Assert.True(Same(Color.Orange, all.GetPixel(all.Width - 5, all.Height - 5)));
            });
        }

        [Fact]
        public void ViewButtonsAndMenusShowEachElevationsOwnPicture()
        {
            LoadElevations(Tuple.Create("N", Color.Orange), Tuple.Create("S", Color.Blue), Tuple.Create("E", Color.Red), Tuple.Create("W", Color.Green));
            var shown = new[]
            {
                Tuple.Create("toolStripButtonS", Color.Blue), Tuple.Create("eastElevationToolStripMenuItem", Color.Red),
                Tuple.Create("westElevationToolStripMenuItem", Color.Green), Tuple.Create("toolStripButtonN", Color.Orange),
            };
            // Each button or menu item is tried in turn; the assertion message names the item that
            // showed the wrong colour.
            foreach (var view in shown)
            {
                Ui(() =>
                {
                    main.Menu(view.Item1);
                    Assert.True(Same(view.Item2, main.Field<Bitmap>("ActualPicture").GetPixel(5, 5)), view.Item1);
                });
            }
        }

        [Fact]
        public void CutFrameDrawnOnTheSinglePictureBecomesTheNorthElevation()
        {
            OpenPicture();
            Ui(() =>
            {
                main.Menu("selectCutToolStripMenuItem");
                var box = main.Field<PictureBox>("pictureBoxImage");
                // Raw mouse events in pictureBoxImage coordinates draw a frame from (50, 50) to
                // (150, 150). The size checks below expect that frame's 100 x 100 within one
                // pixel.
                Raise(box, "OnMouseDown", Mouse(50, 50));
                Raise(box, "OnMouseMove", Mouse(150, 150));
                Raise(box, "OnMouseUp", Mouse(150, 150));
                // Releasing the mouse opens the cut menu, and its N item sends the framed part to
                // the north elevation.
                Assert.True(main.Field<ContextMenuStrip>("cutContextMenuStrip").Visible);
                main.Set("PerspPicture", Plain(Color.Blue));
                main.Menu("cutNToolStripMenuItem");
                // The straightened picture of the old frame is let go, not kept disposed.
                Assert.Null(main.Field("PerspPicture"));
                Bitmap north = main.Field<Bitmap>("NorthPicture");
                // 99 to 101 allows one pixel of rounding either way.
                Assert.InRange(north.Width, 99, 101);
                Assert.InRange(north.Height, 99, 101);
                // (50, 50) is the middle of the 100 x 100 cut, which must come from the red block.
                Assert.True(Same(Color.Red, north.GetPixel(50, 50)));
                Assert.True(main.Field<ToolStripButton>("toolStripButtonN").Enabled);
            });
        }

        [Fact]
        public void PhotoModeClearsThePicturesAndDrawingModeComesBack()
        {
            // Drawing mode is set first because an earlier test on the shared window may have left
            // it in photo mode.
            Ui(() => main.Menu("changeDrawingToolStripMenuItem"));
            OpenPicture();
            Ui(() =>
            {
                // The drawing caption is read here instead of written out, so the check holds in
                // either language.
                string drawingCaption = main.Field<ToolStripItem>("changeToolStripButton").Text;
                main.Menu("changePhotoToolStripMenuItem");
                Assert.Equal("Photo", main.Field("CurrentMenuType").ToString());
                Assert.Null(main.Field("SinglePicture"));
                Assert.Null(main.Field<PictureBox>("pictureBoxZoom").Image);
                Assert.NotEqual(drawingCaption, main.Field<ToolStripItem>("changeToolStripButton").Text);
                main.Menu("changeDrawingToolStripMenuItem");
                Assert.Equal("Drawing", main.Field("CurrentMenuType").ToString());
                Assert.Equal(drawingCaption, main.Field<ToolStripItem>("changeToolStripButton").Text);
            });
        }

        [Fact]
        public void WheelZoomsInAndTheMinusKeyZoomsOutWithThePercentShown()
        {
            OpenPicture();
            Ui(() =>
            {
                var label = main.Field<ToolStripStatusLabel>("zoomVisualPercentToolStripStatusLabel");
                // Two wheel notches of 120 each zoom in twice. The two minus-key releases below
                // must bring both the width and the percent back exactly to these fitted values.
                int fitted = main.Field<Size>("ZoomImageSize").Width;
                string fittedPercent = label.Text;
                Raise(main.Form, "OnMouseWheel", Mouse(10, 10, 120));
                Raise(main.Form, "OnMouseWheel", Mouse(10, 10, 120));
                Assert.True(main.Field<Size>("ZoomImageSize").Width > fitted);
                Assert.NotEqual(fittedPercent, label.Text);
                Raise(main.Form, "OnKeyUp", new KeyEventArgs(Keys.OemMinus));
                Raise(main.Form, "OnKeyUp", new KeyEventArgs(Keys.OemMinus));
                Assert.Equal(fitted, main.Field<Size>("ZoomImageSize").Width);
                Assert.Equal(fittedPercent, label.Text);
            });
        }

        [Fact]
        public void ScrollbarAndArrowKeyMoveTheZoomedPart()
        {
            OpenPicture();
            Ui(() =>
            {
                // Twenty wheel notches zoom in far enough that the zoomed part is smaller than the
                // picture and can be moved.
                for (int step = 0; step < 20; step++)
                    Raise(main.Form, "OnMouseWheel", Mouse(10, 10, 120));
                var bar = main.Field<HScrollBar>("hScrollBar1");
                int left = main.Field<Rectangle>("ZoomRect_OrigImage").X;
                // Maximum minus LargeChange is the furthest a WinForms scrollbar thumb can go by
                // user input; the EndScroll event then reports that value.
                bar.Value = bar.Maximum - bar.LargeChange;
                Raise(bar, "OnScroll", new ScrollEventArgs(ScrollEventType.EndScroll, bar.Value));
                int right = main.Field<Rectangle>("ZoomRect_OrigImage").X;
                Assert.True(right > left);
                // Releasing the Left arrow key must move the zoomed part back toward the picture's
                // left edge.
                Raise(main.Form, "OnKeyUp", new KeyEventArgs(Keys.Left));
                Assert.True(main.Field<Rectangle>("ZoomRect_OrigImage").X < right);
            });
        }

        [Fact]
        public void ViewMenuHidesAndShowsTheResultsPanelAndTheToolbar()
        {
            Ui(() =>
            {
                // Each item is clicked twice. The first click hides its control and unchecks the
                // item, and the second restores both, so the window ends as it started.
                foreach (var pair in new[] { Tuple.Create("showResultsToolStripMenuItem", "panelResults"), Tuple.Create("showToolbarToolStripMenuItem", "toolStrip1") })
                {
                    var item = main.Field<ToolStripMenuItem>(pair.Item1);
                    item.PerformClick();
                    Assert.False(main.Field<Control>(pair.Item2).Visible);
                    Assert.False(item.Checked);
                    item.PerformClick();
                    Assert.True(main.Field<Control>(pair.Item2).Visible);
                    Assert.True(item.Checked);
                }
            });
        }

        [Fact]
        public void ReferenceObjectInPhotoModeShowsThePerspectivePictureAndTheViewMenuHidesIt()
        {
            // The reference object is measured in photo mode.
            Ui(() => main.Menu("changePhotoToolStripMenuItem"));
            OpenPicture();
            Ui(() =>
            {
                main.Menu("selectScaleWithPolygon4ToolStripMenuItem");
                var box = main.Field<PictureBox>("pictureBoxZoom");
                // The red block's corners are given in picture coordinates, turned into zoom-view
                // points with the window's own matrix, and clicked in order.
                foreach (Point corner in new[] { new Point(50, 50), new Point(150, 50), new Point(150, 150), new Point(50, 150) })
                {
                    Point zoom = Utils.TransformPoint_OrigToZoom(corner, main.Field<double[,]>("TMatrix_OrigToZoomPoints"));
                    Raise(box, "OnMouseClick", Mouse(zoom.X, zoom.Y));
                }
            }, open =>
            {
                if (!(open is DimensionForm))
                    return false;
                // The reference is given as 4 by 3; the base width box must then show 4.
                open.Controls.Find("widthTextBox", true).Single().Text = "4";
                open.Controls.Find("heightTextBox", true).Single().Text = "3";
                ((Button)open.AcceptButton ?? (Button)open.Controls.Find("okButton", true).Single()).PerformClick();
                return true;
            });
            Ui(() =>
            {
                Assert.True(main.Field<Panel>("panelPerspective").Visible);
                Assert.NotNull(main.Field<PictureBox>("pictureBoxPerspective").Image);
                Assert.Equal("4", main.Field<TextBox>("textBoxBaseW").Text);
                main.Menu("showPerspectiveToolStripMenuItem");
                Assert.False(main.Field<Panel>("panelPerspective").Visible);
                main.Menu("showPerspectiveToolStripMenuItem");
                Assert.True(main.Field<Panel>("panelPerspective").Visible);
                // Ends in drawing mode, so the shared window is not left in photo mode.
                main.Menu("changeDrawingToolStripMenuItem");
            });
        }

        [Fact]
        public void LanguageItemTurnsTheCaptionsToEnglishAndBack()
        {
            Ui(() =>
            {
                // The code leaves the language item disabled, so its handler is called directly.
                Call("languageToolStripMenuItem_Click", null, EventArgs.Empty);
                // The first call switches the captions to English, with &F as the File access key;
                // the second call brings the Japanese File caption back.
                Assert.Equal("&File", main.Field<ToolStripMenuItem>("fileToolStripMenuItem").Text);
                Assert.Equal("日本語", main.Field<ToolStripMenuItem>("languageToolStripMenuItem").Text);
                Call("languageToolStripMenuItem_Click", null, EventArgs.Empty);
                Assert.Equal("ファイル(&F)", main.Field<ToolStripMenuItem>("fileToolStripMenuItem").Text);
            });
        }

        [Fact]
        public void RotationTurnsTheSinglePictureClockwiseHalfwayAndCounterClockwise()
        {
            // Drawing mode is set first because an earlier test may have left the shared window in
            // photo mode.
            Ui(() => main.Menu("changeDrawingToolStripMenuItem"));
            OpenPicture();
            // Where the red block's middle (100, 100) lands after each turn.
            var turns = new[]
            {
                Tuple.Create("rotate90CWToolStripMenuItem", new Size(300, 400), new Point(200, 100)),
                Tuple.Create("rotate180ToolStripMenuItem", new Size(300, 400), new Point(100, 300)),
                Tuple.Create("rotate90CCWToolStripMenuItem", new Size(400, 300), new Point(300, 200)),
            };
            // The turns add up on one picture. Clockwise takes 400 x 300 to 300 x 400 and the
            // middle (100, 100) to about (199, 100). The half turn keeps the size and sends that
            // point to about (100, 299). Counter-clockwise returns to 400 x 300 with the point
            // near (299, 199). The points checked lie inside the 100 x 100 block, so a pixel off
            // by one still reads red.
            foreach (var turn in turns)
            {
                Ui(() =>
                {
                    main.Menu(turn.Item1);
                    Bitmap single = main.Field<Bitmap>("SinglePicture");
                    Assert.Equal(turn.Item2, single.Size);
                    Assert.True(Same(Color.Red, single.GetPixel(turn.Item3.X, turn.Item3.Y)), turn.Item1);
                });
            }
        }
    }
}
