/*
 * Checks the PDF report that the main window's save-detail command writes, using the shared window
 * from MainWindowFixture. Each test empties PartList, sets a single picture, adds parts with named
 * areas through reflection, and saves the report to a fresh temp file that the fixture types into
 * the save dialog. The file is then read with the pdftotext and pdfinfo command-line tools. The
 * constructor copies the part list and Dispose puts it back, so later tests on the same window do
 * not see these parts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using Xunit;

namespace TORDAFEN.Tests
{
    [Collection("MainWindow")]
    public class PdfReportTests : IDisposable
    {
        private readonly MainWindowFixture main;
        /// <summary>
        /// A copy rather than the window's list itself, because FormWithSinglePicture clears that
        /// list in place; the copy still holds the earlier parts for Dispose.
        /// </summary>
        private readonly List<BuildingPartObject> partsBefore;

        public PdfReportTests(MainWindowFixture main)
        {
            this.main = main;
            partsBefore = new List<BuildingPartObject>(main.Field<List<BuildingPartObject>>("PartList"));
        }

        // The window gets its parts and grids back, so later tests meet none of these results.
        public void Dispose()
        {
            main.Form.Invoke(new Action(() =>
            {
                main.PutPartsBack(partsBefore);
            }));
        }

        /// <summary>
        /// Unlike MainWindowFixture.Any, this leaves out static members, since only instance fields
        /// are read here.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        // One part (its index in PartList is its id) holding one area per name in the given view.
        private static void AddPart(StandardForm form, ViewType view, params string[] names)
        {
            IList parts = (IList)typeof(StandardForm).GetField("PartList", Any).GetValue(form);
            // The part type comes from the list's element type; the true argument lets Activator
            // use a non-public parameterless constructor.
            object part = Activator.CreateInstance(parts.GetType().GetGenericArguments()[0], true);
            part.GetType().GetProperty("partName").SetValue(part, "part" + parts.Count);
            part.GetType().GetProperty("partID").SetValue(part, parts.Count);
            part.GetType().GetProperty("partUsed").SetValue(part, 1);
            for (int i = 0; i < names.Length; i++)
            {
                var area = new MeasureAreaPolygon(Color.Green);
                area.Points = new List<Point> { new Point(10, 10), new Point(60, 10), new Point(60, 40) };
                area.Completed = true;
                area.View = view;
                area.ID = i;
                area.AreaName = names[i];
                // The values grow by 10.5 per area, so the first area is 10.5 and the second 21.0.
                // Each target area also gets an empty MeasureRemArea, which keeps the two lists
                // the same length.
                area.AreaValue = 10.5 * (i + 1);
                ((List<MeasureArea>)part.GetType().GetField("targetAreaList").GetValue(part)).Add(area);
                ((List<MeasureRemArea>)part.GetType().GetField("removeAreaList").GetValue(part)).Add(new MeasureRemArea());
            }
            parts.Add(part);
        }

        // The window that Program.Main opened, with one picture and no parts.
        private StandardForm FormWithSinglePicture()
        {
            StandardForm form = main.Form;
            form.Invoke(new Action(() =>
            {
                ((IList)typeof(StandardForm).GetField("PartList", Any).GetValue(form)).Clear();
                // A 200 x 100 single picture and no north picture, so only the single picture's
                // view has a picture until a test adds one.
                form.SinglePicture = new Bitmap(200, 100);
                form.NorthPicture = null;
            }));
            return form;
        }

        // The report saved from File › Save detail under a name ending in .pdf.
        private string WriteReport(StandardForm form)
        {
            // A new GUID name keeps reports of separate runs apart. Setting FileToOpen makes the
            // fixture's timer type this path into the save dialog.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pdf");
            main.FileToOpen = file;
            form.Invoke(new Action(() =>
            {
                // AddPart changes only PartList, so the grids are rebuilt from it before the
                // report is saved.
                typeof(StandardForm).GetMethod("UpdatePartList", Any).Invoke(form, null);
                main.Menu("saveDetailToolStripMenuItem");
            }));
            return file;
        }

        private static string Run(string tool, string arguments)
        {
            // Runs the tool without the shell and returns its standard output. The output is read
            // to the end before WaitForExit, so a full output pipe cannot hold the process.
            var start = new ProcessStartInfo(tool, arguments) { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process process = Process.Start(start))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        [Fact]
        public void ReportOfOnePictureListsItsResultNamesAndValues()
        {
            StandardForm form = FormWithSinglePicture();
            {
                form.Invoke(new Action(() => AddPart(form, ViewType.None, "屋根南面", "外壁")));
                string file = WriteReport(form);

                // With - as the output file, pdftotext writes the text to standard output, which
                // Run returns.
                string text = Run("pdftotext", "\"" + file + "\" -");
                File.Delete(file);
                Assert.Contains("屋根南面", text);
                Assert.Contains("外壁", text);
                // 10.50 and 21.00 are AddPart's 10.5 x 1 and 10.5 x 2, printed with two decimals.
                Assert.Contains("10.50", text);
                Assert.Contains("21.00", text);
            }
        }

        [Fact]
        public void EachViewWithAPictureGetsItsOwnPage()
        {
            StandardForm form = FormWithSinglePicture();
            {
                form.Invoke(new Action(() =>
                {
                    // Adding a north picture gives the North view a picture of its own, alongside
                    // the single picture's view.
                    form.NorthPicture = new Bitmap(100, 200);
                    AddPart(form, ViewType.None, "正面");
                    AddPart(form, ViewType.North, "北面");
                }));
                string file = WriteReport(form);

                // -f and -l set the first and last page, so each call reads exactly one page.
                string first = Run("pdftotext", "-f 1 -l 1 \"" + file + "\" -");
                string second = Run("pdftotext", "-f 2 -l 2 \"" + file + "\" -");
                string info = Run("pdfinfo", "\"" + file + "\"");
                File.Delete(file);
                // pdfinfo pads its field names with spaces, hence the run of spaces before the
                // count.
                Assert.Contains("Pages:           2", info);
                Assert.Contains("正面", first);
                Assert.DoesNotContain("北面", first);
                Assert.Contains("北面", second);
            }
        }
    }
}
