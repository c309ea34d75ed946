/*
 * Checks the program's embedded resources against its code and data. It confirms that every String
 * key the sources read through GetString exists in both the neutral table and the English table,
 * and that the language name differs by culture. It also loads the cursor GIF and a part bitmap
 * from the assembly and reads pitch angles from the roof-angle XML. All tests share one static
 * ResourceManager, and SourceFolder walks up from the test output folder to the source tree that
 * the first test scans.
 */
using System;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Resources;
using System.Text.RegularExpressions;
using Xunit;

namespace TORDAFEN.Tests
{
    public class ResourceTests
    {
        /// <summary>
        /// The base name TORDAFEN.TORDAFEN finds the string table embedded in the assembly that
        /// holds CultureClass, and being static it keeps one lookup cache for all tests.
        /// </summary>
        private static readonly ResourceManager rm = new ResourceManager("TORDAFEN.TORDAFEN", typeof(CultureClass).Assembly);

        private static string SourceFolder()
        {
            DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Climbs one parent folder at a time from the test binaries until src/TORDAFEN lies
            // beneath the current folder.
            while (!Directory.Exists(Path.Combine(dir.FullName, "src", "TORDAFEN")))
                dir = dir.Parent;
            return Path.Combine(dir.FullName, "src", "TORDAFEN");
        }

        [Fact]
        public void EveryKeyTheCodeReadsIsInBothTables()
        {
            // Only literal calls of the form GetString("StringNNN" are matched, and keys built at
            // run time are not seen. The NotEmpty check below guards against the pattern matching
            // nothing.
            var keys = Directory.GetFiles(SourceFolder(), "*.cs")
                .SelectMany(f => Regex.Matches(File.ReadAllText(f), "GetString\\(\"(String\\d+)\"").Cast<Match>())
                .Select(m => m.Groups[1].Value).Distinct().ToList();
            // tryParents is false, so each set holds only that culture's own entries. A key
            // missing in English is then not hidden by a fall back to the neutral table.
            ResourceSet ja = rm.GetResourceSet(CultureInfo.InvariantCulture, true, false);
            ResourceSet en = rm.GetResourceSet(new CultureInfo("en"), true, false);

            Assert.NotEmpty(keys);
            Assert.DoesNotContain(keys, k => ja.GetString(k) == null || en.GetString(k) == null);
        }

        [Fact]
        public void LanguageNameIsJapaneseOnlyInTheJapaneseTable()
        {
            Assert.Equal("日本語", rm.GetString("String044", new CultureInfo("ja-JP")));
            Assert.NotEqual("日本語", rm.GetString("String044", new CultureInfo("en-US")));
        }

        [Fact]
        public void CursorAndNsewPlaceholderImagesLoadFromTheAssembly()
        {
            using (Stream stream = typeof(CultureClass).Assembly.GetManifestResourceStream("TORDAFEN.Resources.CrossCursor.gif"))
            using (Image cursor = Image.FromStream(stream))
                Assert.True(cursor.Width > 0);

            // Bitmap entries of Properties/Resources.resx need System.Resources.Extensions at run time.
            object icon = new ResourceManager("TORDAFEN.Properties.Resources", typeof(CultureClass).Assembly).GetObject("icon_e");
            Assert.IsType<Bitmap>(icon);
        }

        [Fact]
        public void RoofAngleDataReadsIntoATableOfPitchAngles()
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RoofAngleData.xml");
            DataSet data = new DataSet();
            data.ReadXmlSchema(file);
            data.ReadXml(file);

            DataTable table = data.Tables[0];
            Assert.Equal(10, table.Rows.Count);
            DataRow fourSun = table.Select("AngleName = '4寸'").Single();
            // AngleValue is the pitch in degrees: atan(0.4)*180/π ≈ 21.80 for the 4寸 row, compared
            // to 9 decimal places.
            Assert.Equal(Math.Atan(0.4) * 180 / Math.PI, (double)fourSun["AngleValue"], 9);
            // No angle name may contain a space, so that exact-match selects like the one above
            // find their row.
            Assert.DoesNotContain(table.Rows.Cast<DataRow>(), r => ((string)r["AngleName"]).Contains(" "));
        }
    }
}
