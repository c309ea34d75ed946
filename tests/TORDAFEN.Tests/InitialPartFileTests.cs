/*
 * Reads the default part file through KSXFileClass.readInitialPart. The file's name comes from the
 * program's ja-JP resources, and the file sits in the test's base directory. The test then checks
 * the part count, one part's name, colour and use flag, and the last part's ID.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Globalization;
using Xunit;

namespace TORDAFEN.Tests
{
    public class InitialPartFileTests
    {
        [Fact]
        public void DefaultPartFileReadsIntoThePartList()
        {
            ResourceManager rm = new ResourceManager("TORDAFEN.TORDAFEN", typeof(CultureClass).Assembly);
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, rm.GetString("String115", new CultureInfo("ja-JP")));
            List<BuildingPartObject> parts = new List<BuildingPartObject>();

            KSXFileClass.readInitialPart(file, ref parts);

            Assert.Equal(40, parts.Count);
            Assert.Equal("外壁１F", parts[1].partName);
            Assert.Equal(Color.FromArgb(149, 38, 45), parts[1].partColor);
            Assert.Equal(1, parts[1].partUsed);
            Assert.Equal(39, parts[39].partID);
        }
    }
}
