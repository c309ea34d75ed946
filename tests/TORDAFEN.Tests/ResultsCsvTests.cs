/*
 * Builds a sample measurement report, writes it to CSV and then writes a statement from
 * DeclarationTests to the same path. It reads the file back through MeasureResultListClass to
 * check the image name, the area part and the distance total. NewReport is internal so other tests
 * can reuse the same report: one area part with one detail and one distance part whose line has
 * two segments.
 */
using System.IO;
using Xunit;

namespace TORDAFEN.Tests
{
    public class ResultsCsvTests
    {
        internal static MeasureResultFile NewReport()
        {
            MeasureResultFile report = new MeasureResultFile
            {
                titleFile = "計測結果,,,,作成日,2024 / 01 / 01",
                titleArea = ",面積",
                titleLength = ",長さ",
                imageFileName = "単面,house",
                headerResultDetail = ",,区分,名称,数量,単位,備考,画像",
                headerTotalResult = ",,区分,部位名,計測結果,単位",
                titleTotalResult = "計測結果",
                titleResultDetail = "計測結果詳細",
                areaUnit = "㎡",
                distanceUnit = "m",
                titlePart = ",,部位名,"
            };
            // The part total of 33.5 equals its single detail, and the eaves total of 7 equals the
            // line's segments 3 + 4.
            MeasureResultPartAreaData wall = new MeasureResultPartAreaData { partName = "外壁", totalAreaValue = 33.5 };
            wall.resultDetailList.Add(new AreaInformation { areaName = "面1", areaValue = 33.5, notesString = "立 4寸", viewString = "単面" });
            report.areaResultList.Add(wall);
            MeasureResultPartDistanceData eaves = new MeasureResultPartDistanceData { partName = "軒", totalDistanceValue = 7 };
            MeasuredResultDistanceData line = new MeasuredResultDistanceData { distanceName = "線1", totalDistance = 7, viewString = "単面" };
            line.distanceDetail.AddRange(new[] { 3.0, 4.0 });
            eaves.resultDetailList.Add(line);
            report.distanceResultList.Add(eaves);
            return report;
        }

        [Fact]
        public void SavedResultsCsvOpensIntoTheResultsText()
        {
            string file = Path.GetTempFileName();
            NewReport().writeToCSV(file, false);
            DeclarationClass statement = DeclarationTests.NewStatement();
            statement.Items.Add(new WorkDeclarationClass("塗装", "A社", 12.5, "m2", 2000));
            statement.writeToCSV(file);

            MeasureResultListClass results = new MeasureResultListClass();
            results.ReadCSV(file);
            // The temporary file is deleted right after reading, and the checks below use only the
            // parsed objects.
            File.Delete(file);

            MeasureResultClass read = results.GetLast();
            // imageFileName "単面,house" gives ImageName "house", the field after the comma.
            Assert.Equal("house", read.ImageName);
            Assert.Equal("外壁", Assert.Single(read.AreaResults).Key);
            Assert.Equal(7, Assert.Single(read.DistanceResults).Value[0]);
            // The results text holds the part name, a tab and the total formatted with "F", which
            // gives 33.50 where the culture uses two decimals.
            Assert.Contains("外壁\t" + 33.5.ToString("F"), results.GetValuesInString("計測結果", "画像"));
        }
    }
}
