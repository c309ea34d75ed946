/*
 * Saves a small project with KSXFileClass.SaveKSX and reads it back with LoadKSX. The project
 * holds a wall with a North polygon and a subtracted rectangle, an eaves part with a segmented
 * line, two tagged pictures and a statement. The report CSV is also written on its own. A damaged
 * project and an incomplete one are opened to check that the caller's lists stay as they were.
 * Tagged and untagged images are written and read back in order. LoadKSX hands its results back
 * through ref arguments, which lets the tests see what it left unchanged.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Xunit;

namespace TORDAFEN.Tests
{
    public class KsxFileTests
    {
        /// <summary>
        /// AreaValue 40, the hole's 6.5 and the line's distances are set directly, so the file
        /// carries them as given rather than derived from points.
        /// </summary>
        private static List<BuildingPartObject> Project()
        {
            BuildingPartObject wall = new BuildingPartObject { partName = "外壁", partColor = Color.Red, partID = 0, partUsed = 1 };
            MeasureArea area = new MeasureAreaPolygon(Color.Red) { AreaName = "面1", PitchOfRoof = "立 4寸", AreaValue = 40, View = ViewType.North, ID = 3 };
            area.AddPoint(0, 0);
            area.AddPoint(200, 0);
            area.AddPoint(200, 100);
            area.Complete();
            MeasureArea hole = new MeasureAreaRectangle(Color.Blue) { AreaValue = 6.5, View = ViewType.North };
            // Both corners, (150, 20) and (190, 60), fall inside the triangle
            // (0,0)-(200,0)-(200,100).
            hole.AddPointInsideArea(150, 20, area);
            hole.DeletteRangeOfPoints(1, 3);
            hole.AddPointInsideArea(190, 60, area);
            MeasureRemArea removed = new MeasureRemArea { View = ViewType.North };
            removed.AddArea(hole);
            wall.targetAreaList.Add(area);
            wall.removeAreaList.Add(removed);

            BuildingPartObject eaves = new BuildingPartObject { partName = "軒", partColor = Color.Orange, partID = 1, partUsed = 1 };
            MeasureLine line = new MeasureSegmentedLine(Color.Orange) { LineName = "線1", PartsId = 1, View = ViewType.North };
            line.AddPoint(0, 0);
            line.AddPoint(30, 0);
            line.AddPoint(0, 10);
            line.AddPoint(0, 50);
            // Two segment lengths followed by their total, 3 + 4 = 7, stored as given.
            line.DistanceList.AddRange(new[] { 3.0, 4.0, 7.0 });
            eaves.distanceList.Add(line);
            return new List<BuildingPartObject> { wall, eaves };
        }

        private static Image Tagged(string text)
        {
            Image image = KSXFileClass.TaggableImage(new Bitmap(40, 30));
            // PropertyItem has no public constructor, so an uninitialized one is made and filled
            // in before SetPropertyItem.
            var item = (System.Drawing.Imaging.PropertyItem)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(System.Drawing.Imaging.PropertyItem));
            item.Id = 40091;
            item.Type = 2;
            item.Value = System.Text.Encoding.ASCII.GetBytes(text);
            item.Len = item.Value.Length;
            image.SetPropertyItem(item);
            return image;
        }

        [Fact]
        public void SavedProjectOpensWithSamePartsFiguresValuesAndStatement()
        {
            string ksx = Path.GetTempFileName();
            DeclarationClass statement = DeclarationTests.NewStatement();
            statement.Items.Add(new WorkDeclarationClass("塗装", "A社", 12.5, "m2", 2000));
            List<BuildingPartObject> saved = Project();
            // Each picture carries its view and reference object in tag 40091, as the save handler writes it.
            var pictures = new List<Image> { Tagged("SinglePicture\nRef"), Tagged("NorthPicture\n") };
            KSXFileClass.SaveKSX(ksx, pictures, saved, ResultsCsvTests.NewReport(), statement);

            List<Image> images = null;
            List<BuildingPartObject> parts = null;
            MeasureResultFile report = null;
            // After loading, the statement must hold the saved 12.5 row alone.
            DeclarationClass read = DeclarationTests.NewStatement();
            KSXFileClass.LoadKSX(ksx, ref images, ref parts, ref report, ref read);
            File.Delete(ksx);

            Assert.Equal(new Size(40, 30), images[0].Size);
            Assert.Equal(new[] { "SinglePicture\nRef", "NorthPicture\n" },
                images.ConvertAll(i => System.Text.Encoding.ASCII.GetString(i.GetPropertyItem(40091).Value)));
            Assert.Equal(new[] { "外壁", "軒" }, parts.ConvertAll(p => p.partName));
            MeasureArea area = parts[0].targetAreaList[0];
            Assert.IsType<MeasureAreaPolygon>(area);
            Assert.Equal(saved[0].targetAreaList[0].Points, area.Points);
            Assert.Equal(40, area.AreaValue);
            // 21.8014 is atan(4/10) in degrees; RoofAngle was never set, so it comes from the
            // pitch text 立 4寸.
            Assert.Equal(21.8014, area.RoofAngle, 4);
            Assert.Equal(ViewType.North, area.View);
            MeasureArea hole = parts[0].removeAreaList[0].AreaList[0];
            Assert.IsType<MeasureAreaRectangle>(hole);
            Assert.Equal(saved[0].removeAreaList[0].AreaList[0].Points, hole.Points);
            // The total comes back as the hole's preset 6.5.
            Assert.Equal(6.5, parts[0].removeAreaList[0].TotalAreaValue);
            MeasureLine line = Assert.Single(parts[1].distanceList);
            Assert.IsType<MeasureSegmentedLine>(line);
            Assert.Equal(saved[1].distanceList[0].Points, line.Points);
            Assert.Equal(new[] { 3.0, 4.0, 7.0 }, line.DistanceList);
            Assert.Equal(12.5, Assert.Single(read.Items).Area);
        }

        [Fact]
        public void ReportCsvHasHeaderRowsAndOneRowPerAreaAndLine()
        {
            string file = Path.GetTempFileName();
            KSXFileClass.SaveCSV(file, ResultsCsvTests.NewReport(), DeclarationTests.NewStatement());
            string[] lines = File.ReadAllLines(file);
            File.Delete(file);

            Assert.Equal("計測結果,,,,作成日,2024 / 01 / 01", lines[0]);
            Assert.Contains("単面,house", lines);
            Assert.Contains(",,区分,部位名,計測結果,単位", lines);
            Assert.Contains(",,区分,名称,数量,単位,備考,画像", lines);
            Assert.Contains(",,面積,面1," + 33.5.ToString("F") + ",㎡,立 4寸,単面", lines);
            // A line row gives its total first and then each segment length.
            Assert.Contains(",,長さ,線1," + 7.0.ToString("F") + ",m,,単面," + 3.0.ToString("F") + "," + 4.0.ToString("F"), lines);
            // The statement header sits third from the end, after the measured rows.
            Assert.Equal("工事明細書", lines[lines.Length - 3]);
        }

        [Fact]
        public void DamagedProjectLeavesTheOpenProjectAsItWas()
        {
            string ksx = Path.GetTempFileName();
            File.WriteAllText(ksx, "not a tar archive");
            List<Image> images = null;
            List<BuildingPartObject> parts = Project();
            MeasureResultFile report = null;
            DeclarationClass read = DeclarationTests.NewStatement();
            KSXFileClass.LoadKSX(ksx, ref images, ref parts, ref report, ref read);
            // parts keeps the 2 entries Project() gave it.
            Assert.Null(images);
            Assert.Equal(2, parts.Count);

            // Without images.mpo the image list stays null, which makes the main window give up
            // the open, and the part list is kept.
            string partList = Path.Combine(Path.GetTempPath(), "partList.txt");
            // An empty part list is written, so parts would drop to zero entries if LoadKSX
            // applied it.
            KSXFileClass.SaveTXT(partList, new List<BuildingPartObject>());
            Tar.CreateArchive(ksx, new[] { partList });
            File.Delete(partList);
            KSXFileClass.LoadKSX(ksx, ref images, ref parts, ref report, ref read);
            File.Delete(ksx);
            Assert.Null(images);
            Assert.Equal(2, parts.Count);
        }

        [Fact]
        public void PicturesWithAndWithoutTheViewTagComeBackInOrder()
        {
            string mpo = Path.GetTempFileName();
            // An untagged picture is written with a JFIF (E0) start, a tagged one with an Exif (E1) start.
            KSXFileClass.SaveMPO(mpo, new List<Image> { new Bitmap(20, 10), Tagged("NorthPicture\n"), new Bitmap(30, 10) });
            // The sizes 20 x 10, 40 x 30 and 30 x 10 come back in the order written, with the
            // tagged picture in the middle.
            List<Image> images = KSXFileClass.LoadMPO(mpo);
            File.Delete(mpo);

            Assert.Equal(new[] { new Size(20, 10), new Size(40, 30), new Size(30, 10) }, images.ConvertAll(i => i.Size));
        }
    }
}
