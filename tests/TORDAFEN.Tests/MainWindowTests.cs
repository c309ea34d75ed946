using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace TORDAFEN.Tests
{
    /// <summary>
    /// Starts the program through Program.Main, answers the trial dialog with "use trial" as a
    /// user would, and keeps the main window open for the tests; it is closed at the end.
    /// </summary>
    public class MainWindowFixture : IDisposable
    {
        public const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        public StandardForm Form;
        // The file that the next open or save dialog of the main window is answered with.
        public string FileToOpen;
        private readonly Thread thread;

        public MainWindowFixture()
        {
            // Mono's file dialog opens on the desktop folder and stops with a message without it.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
            WaitForANewSecond();
            var shown = new ManualResetEvent(false);
            thread = new Thread(() =>
            {
                // Mono posts every WindowsFormsSynchronizationContext callback, such as a worker's
                // completion, to one control made on the first thread that used the class, which
                // may be an earlier test's; the program's thread takes it over.
                var post = new Control();
                post.CreateControl();
                typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", Any)?.SetValue(null, post);
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += delegate { Answer(shown); };
                timer.Start();
                typeof(StandardForm).Assembly.GetType("TORDAFEN.Program").GetMethod("Main", Any).Invoke(null, null);
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(shown.WaitOne(60000), "the main window did not open");
        }

        // Each main window opens a log file named by the second it starts in, and keeps it open.
        public static void WaitForANewSecond()
        {
            int second = DateTime.Now.Second;
            while (DateTime.Now.Second == second)
            {
                Thread.Sleep(20);
            }
        }

        public object Field(string name)
        {
            return typeof(StandardForm).GetField(name, Any).GetValue(Form);
        }

        public T Field<T>(string name)
        {
            return (T)Field(name);
        }

        public void Set(string name, object value)
        {
            typeof(StandardForm).GetField(name, Any).SetValue(Form, value);
        }

        // Gives the window this part list and rebuilds its grids from it; call on the window's thread.
        internal void PutPartsBack(List<BuildingPartObject> parts)
        {
            Set("PartList", parts);
            typeof(StandardForm).GetMethod("UpdatePartList", Any).Invoke(Form, null);
        }

        // A timer on the window's thread that hands each dialog open to answer, a message box first.
        public System.Windows.Forms.Timer Answering(Action<Form> answer)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += delegate
            {
                List<Form> open = Application.OpenForms.Cast<Form>().Where(f => f.Visible && f != Form).ToList();
                List<Form> boxes = open.Where(f => f.GetType().Name.Contains("MessageBox")).ToList();
                (boxes.Count > 0 ? boxes : open).ForEach(answer);
            };
            timer.Start();
            return timer;
        }

        // Runs the steps on the window's thread and answers each dialog they open. A dialog whose
        // answer fails is closed, so the window is not left waiting, and the test fails.
        public void Ui(Action steps, Action<Form> answer)
        {
            Exception failed = null;
            Form.Invoke(new Action(() =>
            {
                System.Windows.Forms.Timer timer = Answering(f =>
                {
                    try
                    {
                        answer(f);
                    }
                    catch (Exception e)
                    {
                        failed = failed ?? e;
                        f.Close();
                    }
                });
                try
                {
                    steps();
                }
                finally
                {
                    timer.Stop();
                }
            }));
            if (failed != null)
            {
                throw new Exception("A dialog was not answered", failed);
            }
        }

        // A white 1200 x 900 picture: a red reference at (100,100) 200 x 100, a blue wall at
        // (400,300) 600 x 500 with a yellow window (500,400) 100 x 200 and a green one
        // (700,400) 200 x 100. It opens in the mode given and gets its reference, sized by answer.
        public void OpenWall(Action<Form> answer, string mode = "changeDrawingToolStripMenuItem")
        {
            string file = Path.Combine(Path.GetTempPath(), "TORDAFEN-wall.png");
            using (Bitmap picture = Wall())
            {
                picture.Save(file, ImageFormat.Png);
            }
            Ui(() => Menu(mode), answer);
            FileToOpen = file;
            Ui(() =>
            {
                Menu("openPictureToolStripMenuItem");
                // The pointer starts away from any figure of an earlier test.
                Set("IsCursorNearOfPoints", false);
                Menu("selectScaleWithRectangleToolStripMenuItem");
                Drag(100, 100, 300, 200);
            }, answer);
            File.Delete(file);
        }

        public static Bitmap Wall()
        {
            var picture = new Bitmap(1200, 900);
            using (Graphics g = Graphics.FromImage(picture))
            {
                g.Clear(Color.White);
                g.FillRectangle(Brushes.Red, 100, 100, 200, 100);
                g.FillRectangle(Brushes.Blue, 400, 300, 600, 500);
                g.FillRectangle(Brushes.Yellow, 500, 400, 100, 200);
                g.FillRectangle(Brushes.Green, 700, 400, 200, 100);
            }
            return picture;
        }

        // A click in the middle of a grid cell, sent as the mouse events a user's click makes.
        public static void ClickCell(DataGridView grid, int row, int column, MouseButtons button = MouseButtons.Left)
        {
            Rectangle r = grid.GetCellDisplayRectangle(column, row, false);
            var e = new MouseEventArgs(button, 1, r.X + r.Width / 2, r.Y + r.Height / 2, 0);
            foreach (string name in new[] { "OnMouseDown", "OnMouseClick", "OnMouseUp" })
            {
                typeof(Control).GetMethod(name, Any).Invoke(grid, new object[] { e });
            }
        }

        public static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        public void Menu(string item)
        {
            Field<ToolStripItem>(item).PerformClick();
        }

        // The mouse event at a point of the original picture, sent to the zoom view with the pointer there.
        public void Mouse(string name, int x, int y, MouseButtons button = MouseButtons.Left)
        {
            Mouse(name, Utils.TransformPoint_OrigToZoom(new Point(x, y), Field<double[,]>("TMatrix_OrigToZoomPoints")), button);
        }

        // The same at a point of the zoom view.
        public void Mouse(string name, Point z, MouseButtons button = MouseButtons.Left)
        {
            var zoom = Field<PictureBox>("pictureBoxZoom");
            Cursor.Position = zoom.PointToScreen(z);
            typeof(Control).GetMethod("On" + name, Any).Invoke(zoom, new object[] { new MouseEventArgs(button, 1, z.X, z.Y, 0) });
        }

        public void Click(int x, int y, MouseButtons button = MouseButtons.Left)
        {
            Mouse("MouseMove", x, y);
            Mouse("MouseDown", x, y, button);
            Mouse("MouseClick", x, y, button);
            Mouse("MouseUp", x, y, button);
        }

        public void Drag(int x1, int y1, int x2, int y2)
        {
            Mouse("MouseMove", x1 - 20, y1 - 20);
            Mouse("MouseDown", x1, y1);
            Mouse("MouseMove", x2, y2);
            Mouse("MouseUp", x2, y2);
            Mouse("MouseMove", x2 + 20, y2 + 20);
        }

        private void Answer(ManualResetEvent shown)
        {
            if (Form != null && FileToOpen != null)
            {
                // The file dialog's own form, file name box and Open or Save button (Mono's FileDialog).
                foreach (FileDialog dialog in new[] { Field<FileDialog>("openFileDialog1"), Field<FileDialog>("saveFileDialog1") })
                {
                    if (((Form)typeof(CommonDialog).GetField("form", Any).GetValue(dialog)).Visible)
                    {
                        ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Any).GetValue(dialog)).Text = FileToOpen;
                        FileToOpen = null;
                        ((Button)typeof(FileDialog).GetField("openSaveButton", Any).GetValue(dialog)).PerformClick();
                        return;
                    }
                }
                return;
            }
            foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
            {
                if (open is StandardForm && open.Visible)
                {
                    Form = (StandardForm)open;
                    shown.Set();
                }
                else if (Form == null && open.GetType() == typeof(Form) && open.AcceptButton is Button useTrial)
                {
                    useTrial.PerformClick();
                }
            }
        }

        public void Dispose()
        {
            if (Form != null)
            {
                // Without waiting on the window: a save question left unanswered cannot stop the run.
                Form.BeginInvoke(new Action(Form.Close));
            }
            thread.Join(30000);
        }
    }

    // One program, started once behind the trial dialog, serves every test of the main window.
    [CollectionDefinition("MainWindow")]
    public class MainWindowCollection : ICollectionFixture<MainWindowFixture>
    {
    }

    [Collection("MainWindow")]
    public class MainWindowTests
    {
        private readonly MainWindowFixture main;

        public MainWindowTests(MainWindowFixture main)
        {
            this.main = main;
        }

        // The methods that the component's events call, from its event list.
        private static List<string> HandlerNames(Component component)
        {
            var names = new List<string>();
            var events = (EventHandlerList)typeof(Component).GetProperty("Events", MainWindowFixture.Any).GetValue(component);
            for (Type type = component.GetType(); type != null; type = type.BaseType)
            {
                foreach (FieldInfo key in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (key.FieldType == typeof(object) && events[key.GetValue(null)] != null)
                    {
                        names.AddRange(events[key.GetValue(null)].GetInvocationList().Select(d => d.Method.Name));
                    }
                }
            }
            return names;
        }

        [Fact]
        public void EveryMenuItemAndButtonIsJoinedToItsHandler()
        {
            // A handler is named after its control, control_Event; these five pairs differ in name.
            var pairs = new List<Tuple<string, string>>
            {
                Tuple.Create("saveResultsToolStripMenuItem", "saveTestResultsToolStripMenuItem_Click"),
                Tuple.Create("selectDistanceToolStripMenuButton", "selectDistanceToolStripButton_Click"),
                Tuple.Create("savePerspPictureWithPointsToolStripMenuItem", "testSavePerspPictureWithPointsToolStripMenuItem_Click"),
                Tuple.Create("hScrollBar1", "HandleScroll"),
                Tuple.Create("vScrollBar1", "HandleScroll"),
            };
            foreach (MethodInfo method in typeof(StandardForm).GetMethods(MainWindowFixture.Any))
            {
                int cut = method.Name.LastIndexOf('_');
                if (cut > 0 && method.GetParameters().Length == 2 && typeof(StandardForm).GetField(method.Name.Substring(0, cut), MainWindowFixture.Any) != null)
                {
                    pairs.Add(Tuple.Create(method.Name.Substring(0, cut), method.Name));
                }
            }
            main.Form.Invoke(new Action(() =>
            {
                foreach (var pair in pairs)
                {
                    Assert.Contains(pair.Item2, HandlerNames((Component)main.Field(pair.Item1)));
                }
                foreach (string formEvent in new[] { "Load", "KeyDown", "KeyUp", "FormClosing", "FormClosed" })
                {
                    Assert.Contains("StandardForm_" + formEvent, HandlerNames(main.Form));
                }
                Assert.True(main.Form.KeyPreview);
                // Every menu item and button stands in a menu, a toolbar or a context menu.
                foreach (FieldInfo field in typeof(StandardForm).GetFields(MainWindowFixture.Any).Where(f => typeof(ToolStripItem).IsAssignableFrom(f.FieldType)))
                {
                    Assert.True(((ToolStripItem)field.GetValue(main.Form)).Owner != null, field.Name + " is in no menu");
                }
            }));
        }

        [Fact]
        public void OpeningAPictureFromTheFileMenuShowsItInTheZoomView()
        {
            // Left half red, right half blue.
            string file = Path.Combine(Path.GetTempPath(), "TORDAFEN-zoom-test.png");
            using (var picture = new Bitmap(400, 300))
            using (Graphics g = Graphics.FromImage(picture))
            {
                g.FillRectangle(Brushes.Red, 0, 0, 200, 300);
                g.FillRectangle(Brushes.Blue, 200, 0, 200, 300);
                picture.Save(file, ImageFormat.Png);
            }
            main.FileToOpen = file;
            main.Form.Invoke(new Action(() => ((ToolStripMenuItem)main.Field("openPictureToolStripMenuItem")).PerformClick()));
            File.Delete(file);

            main.Form.Invoke(new Action(() =>
            {
                var zoom = (PictureBox)main.Field("pictureBoxZoom");
                Assert.True(((Panel)main.Field("panelZoom")).Visible);
                var shown = (Bitmap)zoom.Image;
                // The picture is fitted around the middle of the zoom view.
                Point middle = new Point(shown.Width / 2, shown.Height / 2);
                Assert.Equal(Color.Red.ToArgb(), shown.GetPixel(middle.X - 10, middle.Y).ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), shown.GetPixel(middle.X + 10, middle.Y).ToArgb());
                Assert.EndsWith("%", ((ToolStripStatusLabel)main.Field("zoomVisualPercentToolStripStatusLabel")).Text.Trim());
            }));
        }

        [Fact]
        public void PdfPageChosenInThePromptBecomesThePictureAndAPageOutsideIsRefused()
        {
            string file = Path.Combine(Path.GetTempPath(), "TORDAFEN-page-test.pdf");
            File.WriteAllText(file, ExtractImageTests.OnePagePdf);
            var rm = main.Field<System.Resources.ResourceManager>("rm");
            var messages = new List<string>();
            foreach (string page in new[] { "2", "1" })
            {
                main.FileToOpen = file;
                main.Ui(() => main.Menu("openPictureToolStripMenuItem"), open =>
                {
                    if (open.GetType().Name.Contains("MessageBox"))
                    {
                        messages.Add((string)open.GetType().GetField("msgbox_text", MainWindowFixture.Any).GetValue(open));
                        open.Controls.OfType<Button>().First().PerformClick();
                    }
                    else if (open.Text == rm.GetString("String201", CultureClass.culture))
                    {
                        open.Controls.OfType<TextBox>().Single().Text = page;
                        ((Button)open.AcceptButton).PerformClick();
                    }
                });
            }
            File.Delete(file);

            Assert.Equal(new[] { rm.GetString("String199", CultureClass.culture) }, messages);
            main.Form.Invoke(new Action(() =>
            {
                // The page is square, its black rectangle in the lower left.
                Bitmap shown = main.Field<Bitmap>("ActualPicture");
                Assert.Equal(shown.Width, shown.Height);
                Assert.True(shown.GetPixel(shown.Width * 30 / 100, shown.Height * 75 / 100).GetBrightness() < 0.2);
                Assert.True(shown.GetPixel(shown.Width * 70 / 100, shown.Height * 25 / 100).GetBrightness() > 0.8);
            }));
        }
    }
}
