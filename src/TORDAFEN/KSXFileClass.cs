/*
 * Reads and writes a measurement project: a set of images, a list of building parts with their
 * measured areas and lines, and result and declaration data. Images go into one file of JPEG
 * streams placed end to end, with a view tag carried in an EXIF segment added here when needed.
 * LoadMPO splits such a file back apart by scanning for JPEG start markers. Parts go into a text
 * file with one value per line, which the read methods consume strictly in the order the write
 * methods produce it. SaveKSX writes the image, part and CSV files under fixed names in the temp
 * folder and packs them with Tar, and LoadKSX extracts and reads those same names back. A separate
 * comma-separated part list, one name, colour and usage flag per line, is handled by
 * readInitialPart and writeInitialPart.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;
using System.Text;
using System.Windows.Forms;

namespace TORDAFEN
{
  
    /// <summary>
    /// Static helpers only: no instance state, and the fields are shared strings that nothing here
    /// changes.
    /// </summary>
    class KSXFileClass
    {

        /// <summary>
        /// Appended to the header line of the initial part file; readInitialPart skips that header,
        /// so nothing here reads the version back.
        /// </summary>
        static string _mVersion = "V7.0.0";
        /// <summary>
        /// Section titles written before each list and block in the part file. Reading checks only
        /// PartDataList (with Contains) and PartData (case-insensitively); the other titles are
        /// skipped by position without being compared.
        /// </summary>
        static String _mPartListTitle = "PartDataList";
        static String _mPartTitle = "PartData";
        static String _mTargetAreaListTitle = "TargetAreaList";
        static String _mTargetAreaTitle = "TargetArea";
        static String _mRemoveAreaListTitle = "RemoveAreaList";
        static String _mRemoveAreaTitle = "RemoveArea";
        static String _mDistanceListTitle = "DistanceAreaList";
        static String _mDistanceTitle = "DistanceArea";
      
        /// <summary>
        /// Writes each image as a JPEG stream, one after another, into a single file with nothing
        /// between them, so LoadMPO finds the images again only by their start markers. A null path
        /// or list writes nothing.
        /// </summary>
        public static void SaveMPO(string path, List<Image> images)
        {

            if (images == null || path == null) return;



            // FileMode.Create replaces any existing file of that name, so an empty image list
            // leaves a zero-length file.
            FileStream writeStream = new FileStream(path, FileMode.Create, FileAccess.Write);



            foreach (var img in images)
            {

                using (MemoryStream ms = new MemoryStream())

                {

                    // Saving as JPEG gives bytes that begin with the two-byte start-of-image
                    // marker, which AddViewTag relies on when it splices its segment in after the
                    // first two bytes.
                    img.Save(ms, ImageFormat.Jpeg);

                    byte[] jpeg = AddViewTag(ms.ToArray(), img);
                    writeStream.Write(jpeg, 0, jpeg.Length);

                    ms.Close();
                    ms.Dispose();

                }



            }
            writeStream.Close();
            writeStream.Dispose();
        }

        /// <summary>
        /// Splits a file of concatenated JPEG streams back into images and restores each image's
        /// view tag from its EXIF segment when GDI+ did not read it. A missing file throws from
        /// FileStream; a file with no start marker gives an empty list.
        /// </summary>
        public static List<Image> LoadMPO(string path)
        {
            List<Image> images = new List<Image>();
            Byte[] buff = new byte[100];

            using (FileStream inSream = new FileStream(path, FileMode.Open, FileAccess.Read))

            {

                // The whole file is held in memory, because every returned Bitmap reads from a
                // slice of this same buffer.
                buff = new byte[inSream.Length];

                inSream.Read(buff, 0, (int)inSream.Length);

            }

            //Add start position to List

            Byte[] ByteOfFFD8FFE1 = { 0xff, 0xd8, 0xff, 0xe1 }; //Start flag: FF D8 FF E1
            Byte[] ByteOfFFD8FFE0 = { 0xff, 0xd8, 0xff, 0xe0 }; //Start flag: FF D8 FF E0

            // Byte offsets where each JPEG stream begins, in ascending order.
            List<int> startList = new List<int>();
            int index = 0, tempIndex = 0;

            while (true)
            {

                // Both starts are searched from the current index, and the nearer one is taken:
                // E0 is looked for only up to the E1 found.
                tempIndex = SearchBytes(buff, ByteOfFFD8FFE1, index, buff.Length);
                int tempIndexE0 = SearchBytes(buff, ByteOfFFD8FFE0, index, tempIndex == -1 ? buff.Length : tempIndex);
                if (tempIndexE0 != -1)

                {

                    // Example: with E1 at 5000 and E0 at 0, the E0 search tries starts 0 to 4996
                    // and finds 0, so 0 is recorded; the next pass starts at 4 and finds the E1 at
                    // 5000.
                    tempIndex = tempIndexE0;

                }



                if (tempIndex == -1)

                    break;

                index = tempIndex;

                startList.Add(index);

                // Stepping past the four matched bytes makes the next search find the following
                // image instead of the same marker again.
                index = index + 4; //already save start position, move four Byte
            }
            for (int i = 0; i < startList.Count; i++)
            {

                int readSize;
                if (i < startList.Count - 1)
                {
                    // Each slice runs up to the next start, and the last one runs to the end of
                    // the buffer. With starts 0 and 5000 in a 9000-byte file, the sizes are 5000
                    // and 4000.
                    readSize = startList[i + 1] - startList[i];
                }
                else
                {
                    readSize = buff.Length - startList[i];
                }

                // The stream is not disposed, because a Bitmap built from a stream needs that
                // stream for as long as the image is used.
                MemoryStream m = new MemoryStream(buff, startList[i], readSize);

                Bitmap image = new Bitmap(m);
                // The tag is looked up in the same slice the Bitmap was decoded from, so each
                // image gets only its own tag.
                SetViewTag(image, buff, startList[i], readSize);
                images.Add(image);

            }


            return images;

        }

        // The view tag (EXIF 40091) that names each picture's view. Mono's GDI+ keeps no property
        // items on in-memory bitmaps and neither writes nor reads EXIF in JPEG files, so the tag
        // is written and read here as a one-entry EXIF segment when GDI+ has not done it.
        internal const int ViewTagId = 40091;

        /// <summary>
        /// Returns a copy of the image that can hold property items (one backed by a PNG stream).
        /// </summary>
        public static Image TaggableImage(Image img)
        {
            // Re-encoding as PNG and loading it back gives a Bitmap built from a stream; ms stays
            // open because that Bitmap keeps reading from it.
            MemoryStream ms = new MemoryStream();
            img.Save(ms, ImageFormat.Png);
            return new Bitmap(ms);
        }

        /// <summary>
        /// Returns the JPEG bytes with an EXIF APP1 segment holding the image's view tag inserted
        /// right after the start-of-image marker. The bytes come back unchanged when the image has
        /// no view tag or the JPEG already carries one, so a tag GDI+ wrote itself is not doubled.
        /// </summary>
        static byte[] AddViewTag(byte[] jpeg, Image img)
        {
            if (Array.IndexOf(img.PropertyIdList, ViewTagId) < 0 || ReadViewTag(jpeg, 0, jpeg.Length) != null)
                return jpeg;
            // Only the raw value bytes are taken; the entry below declares them as type 2 with a
            // count equal to their length.
            byte[] value = img.GetPropertyItem(ViewTagId).Value;
            // TIFF header, IFD0 with the one entry, no next IFD, then the value at offset 26.
            MemoryStream tiff = new MemoryStream();
            BinaryWriter w = new BinaryWriter(tiff);
            // 'II' marks little-endian order, which matches BinaryWriter writing every number
            // below least significant byte first; 42 is the TIFF magic number.
            w.Write(new byte[] { (byte)'I', (byte)'I', 42, 0 });
            // Layout trace: header 4 bytes, IFD0 offset (IFD0 at 8), entry count to 10, tag to 12,
            // type to 14, count to 18, value offset to 22, next-IFD offset to 26, so the value
            // lands exactly at the offset 26 written in the entry.
            w.Write(8);
            w.Write((short)1);
            w.Write((ushort)ViewTagId);
            w.Write((short)2);
            w.Write(value.Length);
            w.Write(26);
            w.Write(0);
            w.Write(value);
            byte[] exif = Encoding.ASCII.GetBytes("Exif\0\0");
            // The segment length counts its own two bytes, the six-byte Exif identifier and the
            // TIFF block. For a 5-byte value the TIFF block is 26 + 5 = 31 bytes, and the length
            // is 2 + 6 + 31 = 39.
            int length = 2 + exif.Length + (int)tiff.Length;
            MemoryStream result = new MemoryStream();
            result.Write(jpeg, 0, 2);
            // The length is written high byte first, as JPEG segment lengths are, so the two bytes
            // hold at most 65535.
            result.Write(new byte[] { 0xff, 0xe1, (byte)(length >> 8), (byte)length }, 0, 4);
            result.Write(exif, 0, exif.Length);
            result.Write(tiff.ToArray(), 0, (int)tiff.Length);
            // The rest of the original JPEG follows from offset 2, so the result begins FF D8 FF
            // E1, which is one of the start patterns LoadMPO searches for.
            result.Write(jpeg, 2, jpeg.Length - 2);
            return result.ToArray();
        }

        /// <summary>
        /// Copies the view tag found in the JPEG slice onto the decoded image, unless the slice has
        /// none or GDI+ already attached the tag while decoding.
        /// </summary>
        static void SetViewTag(Bitmap image, byte[] buff, int start, int size)
        {
            byte[] value = ReadViewTag(buff, start, size);
            if (value == null || Array.IndexOf(image.PropertyIdList, ViewTagId) >= 0)
                return;
            // PropertyItem has no public constructor, so an instance is created without running
            // one and each field is set below.
            PropertyItem item = (PropertyItem)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(PropertyItem));
            item.Id = ViewTagId;
            // Type 2 is the EXIF ASCII type, the same type AddViewTag writes.
            item.Type = 2;
            item.Len = value.Length;
            item.Value = value;
            image.SetPropertyItem(item);
        }

        /// <summary>
        /// The value of the view tag in the JPEG's EXIF segment, or null.
        /// </summary>
        static byte[] ReadViewTag(byte[] buff, int start, int size)
        {
            // end is exclusive; parsing begins at start + 2 to skip the start-of-image marker.
            int end = start + size;
            int pos = start + 2;
            // Walks marker segments while four bytes remain for a marker and its length, the
            // current byte is FF, and the marker is not start-of-scan (DA), after which compressed
            // image data follows.
            while (pos + 4 <= end && buff[pos] == 0xff && buff[pos + 1] != 0xda)
            {
                // The segment length is big-endian and counts its own two bytes but not the two
                // marker bytes.
                int length = (buff[pos + 2] << 8) | buff[pos + 3];
                // The TIFF header starts 10 bytes into the segment: 2 marker bytes, 2 length
                // bytes, then the 6-byte Exif identifier.
                int t = pos + 10;
                // SearchBytes with end pos + 8 tries only position pos + 4, so 'Exif' must start
                // right after the length field; t + 8 <= end keeps the 8-byte TIFF header inside
                // the slice.
                if (buff[pos + 1] == 0xe1 && SearchBytes(buff, "Exif", pos + 4, pos + 8) == pos + 4 && t + 8 <= end)
                {
                    // 'I' means little-endian and anything else is read big-endian; read() builds
                    // an n-byte number at TIFF offset at in that order. For bytes 08 00 00 00 in
                    // little-endian order, read(4, 4) gives 8.
                    bool little = buff[t] == (byte)'I';
                    Func<int, int, int> read = (at, n) =>
                    {
                        int v = 0;
                        for (int k = 0; k < n; k++)
                            v |= buff[t + at + k] << (8 * (little ? k : n - 1 - k));
                        return v;
                    };
                    // Offsets here are relative to the TIFF header, and only IFD0 is searched for
                    // the tag.
                    int ifd = read(4, 4);
                    int count = read(ifd, 2);
                    // Entry e spans bytes ifd + 2 + 12e up to ifd + 14 + 12e, so this bound keeps
                    // each whole 12-byte entry inside the slice.
                    for (int e = 0; e < count && t + ifd + 14 + 12 * e <= end; e++)
                    {
                        int entry = ifd + 2 + 12 * e;
                        if (read(entry, 2) != ViewTagId)
                            continue;
                        int n = read(entry + 4, 4);
                        // n is the entry's count, used as the number of bytes to copy; up to four
                        // bytes are taken from the entry's own value field, longer values from the
                        // offset stored there.
                        int offset = n <= 4 ? entry + 8 : read(entry + 8, 4);
                        byte[] value = new byte[n];
                        Array.Copy(buff, t + offset, value, 0, n);
                        return value;
                    }
                }
                // No view tag in this segment: skip the 2 marker bytes plus the length to reach
                // the next marker.
                pos += 2 + length;
            }
            return null;
        }

        /// <summary>
        /// Returns the first index at or after startIndex where matchBytes occurs, or -1. count is
        /// an exclusive end position, not a length: a match must lie wholly before index count.
        /// </summary>
        public static int SearchBytes(Byte[] bytesToSearch, Byte[] matchBytes, int startIndex, int count)
        {
            int reInt = -1; //return value of search have or not (-1 means no search result)

            // The last start that still fits the whole pattern before count, plus one. With count
            // 10 and a 4-byte pattern, reLimit is 7, so starts 0 to 6 are tried.
            int reLimit = count - matchBytes.Length + 1;

            int index = startIndex;

            bool ck;



            while (index < reLimit)
            {

                ck = true;

                for (int i = 0; i < matchBytes.Length; i++)
                {

                    // The first differing byte ends this candidate; ck stays true only when every
                    // byte matched.
                    if (bytesToSearch[index + i] != matchBytes[i])
                    {

                        ck = false;

                        break;
                    }

                }

                if (ck == true)
                {

                    reInt = index;

                    break;

                }

                index++;

            }

            return reInt;

        }

        /// <summary>
        /// Same search, with the string's ASCII bytes as the pattern.
        /// </summary>
        public static int SearchBytes(Byte[] bytesToSearch, String matchStr, int startIndex, int count)
        {
            return SearchBytes(bytesToSearch, Encoding.ASCII.GetBytes(matchStr), startIndex, count);

        }

        /// <summary>
        /// Returns whether count bytes of array1 from start1 equal those of array2 from start2; a
        /// count of zero gives true, and a range running past either array throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static bool MemCmp(Byte[] array1, int start1, Byte[] array2, int start2, int count)
        {
            bool reBool = true; //Default true, start compare



            for (int i = 0; i < count; i++)
            {

                if (array1[start1] != array2[start2])
                {

                    reBool = false;

                    break;

                }

                start1++;

                start2++;

            }

            return reBool;
        }
        
        //////Start of Part Object//////
        public static void SaveTXT(string path, List<BuildingPartObject> partList)
        {
            StreamWriter writer = null;
            try
            {
                // Overwrites the file with a list title, the part count, then one block per part,
                // one value per line. The readers skip title lines by position, so line order and
                // count carry the structure; a name containing a line break would shift every
                // later field.
                writer = new StreamWriter(path, false, Encoding.UTF8);
                writer.WriteLine(_mPartListTitle);

                //export part data count first
                writer.WriteLine(partList.Count.ToString());
                foreach (BuildingPartObject part in partList)
                {
                    //write part data
                    writer.WriteLine(_mPartTitle);

                    // Per part: ID, colour as A,R,G,B, name, usage flag, resultIndex, total area
                    // and total distance, in the order readPartData reads them.
                    writer.WriteLine(part.partID.ToString());

                    writer.Write(part.partColor.A.ToString());
                    writer.Write(",");
                    writer.Write(part.partColor.R.ToString());
                    writer.Write(",");
                    writer.Write(part.partColor.G.ToString());
                    writer.Write(",");
                    writer.WriteLine(part.partColor.B.ToString());
                    writer.WriteLine(part.partName);
                    writer.WriteLine(part.partUsed.ToString());

                    writer.WriteLine(part.resultIndex.ToString());
                    // Doubles are formatted with the current culture, which is also what
                    // double.Parse uses when they are read back.
                    writer.WriteLine(part.totalAreaValue.ToString());
                    writer.WriteLine(part.totalDistance.ToString());

                    writer.WriteLine(_mTargetAreaListTitle);
                    // count pairs each target area with the remove-area group at the same index,
                    // so removeAreaList needs at least as many entries as targetAreaList.
                    int count = 0;
                    writer.WriteLine(part.targetAreaList.Count.ToString());
                    foreach (MeasureArea area in part.targetAreaList)
                    {
                        writeTargetAreaData(writer, area, part.removeAreaList[count]);
                        count++;
                    }

                    writer.WriteLine(_mDistanceListTitle);
                    writer.WriteLine(part.distanceList.Count.ToString());
                    foreach (MeasureLine line in part.distanceList)
                    {
                        writeDistanceData(writer, line);
                    }


                }
            }
            finally
            {
                if (writer != null)
                {
                    writer.Close();
                }
            }

        }

        /// <summary>
        /// Reads a file written by SaveTXT. Returns null when the first line lacks the list title,
        /// and an empty file makes header null, so Contains throws.
        /// </summary>
        public static List<BuildingPartObject> LoadTXT(string path)
        {
            List<BuildingPartObject> partList = null;
            StreamReader reader = null;

            try
            {
                reader = new StreamReader(path);
                string header = reader.ReadLine();
                if (header.Contains("PartDataList"))
                {
                    string line = reader.ReadLine();
                    // The count only sets the list's capacity; the parts returned are whichever
                    // part blocks follow, however many there are.
                    partList = new List<BuildingPartObject>(int.Parse(line));

                    while ((line = reader.ReadLine()) != null)
                    {
                        // readPartData consumes the whole block after this title, so the next line
                        // read here is the next part's title or the end of the file.
                        if (line.ToLower() == "partdata")
                        {
                            // Version 3 is the layout SaveTXT writes, with the usage, remove-area
                            // total, line-kind and view lines that older versions lacked.
                            readPartData(reader, partList, 3);
                        }
                    }

                }
            }
            finally
            {
                if (reader != null)
                    reader.Close();
            }

            return partList;
        }

        /// <summary>
        /// Writes one target area, then its paired remove-area group, in the field order
        /// readTargetAreaData expects; the return value is always 1.
        /// </summary>
        private static int writeTargetAreaData(StreamWriter writer, MeasureArea targetAreaObj, MeasureRemArea removeAreaObj)
        {
            writer.WriteLine(_mTargetAreaTitle);
            writer.Write(targetAreaObj.AreaColor.A.ToString());
            writer.Write(",");
            writer.Write(targetAreaObj.AreaColor.R.ToString());
            writer.Write(",");
            writer.Write(targetAreaObj.AreaColor.G.ToString());
            writer.Write(",");
            writer.WriteLine(targetAreaObj.AreaColor.B.ToString());
            string type;
            // Every area that is not a polygon is written as Rect and read back as a rectangle.
            if (targetAreaObj is MeasureAreaPolygon)
                type = "Poly";
            else
                type = "Rect";
            writer.WriteLine(type);
            writer.WriteLine(targetAreaObj.AreaName);

            writer.WriteLine(targetAreaObj.Points.Count.ToString());
            foreach (Point pt in targetAreaObj.Points)
            {
                writer.WriteLine(pt.X.ToString() + "," + pt.Y.ToString());
            }

            // PitchOfRoof is written as text; the reader derives RoofAngle from it again, so the
            // angle itself is not stored.
            writer.WriteLine(targetAreaObj.PartsId.ToString());
            writer.WriteLine(targetAreaObj.ID.ToString());
            writer.WriteLine(targetAreaObj.PitchOfRoof);
            writer.WriteLine(targetAreaObj.AreaValue.ToString());
            // View is written as the enum's name, which the readers parse case-insensitively.
            writer.WriteLine(targetAreaObj.View.ToString());

            writeRemoveAreaData(writer, removeAreaObj);

            return 1;

        }

        /// <summary>
        /// Writes one measured line; flag 1 marks a segmented line and 0 any other kind, which
        /// readDistanceData loads back as a polyline.
        /// </summary>
        private static int writeDistanceData(StreamWriter writer, MeasureLine distanceObj)
        {
            writer.WriteLine(_mDistanceTitle);
            writer.Write(distanceObj.LineColor.A.ToString());
            writer.Write(",");
            writer.Write(distanceObj.LineColor.R.ToString());
            writer.Write(",");
            writer.Write(distanceObj.LineColor.G.ToString());
            writer.Write(",");
            writer.WriteLine(distanceObj.LineColor.B.ToString());
            int flag = 0;
            if (distanceObj is MeasureSegmentedLine)
            {
                flag = 1;
            }
            writer.WriteLine(flag.ToString());
            writer.WriteLine(distanceObj.LineName);
            writer.WriteLine(distanceObj.PartsId.ToString());
            writer.WriteLine(distanceObj.ID.ToString());
            // The distance values come before the points, each list preceded by its count.
            writer.WriteLine(distanceObj.DistanceList.Count.ToString());
            foreach (double val in distanceObj.DistanceList)
            {
                writer.WriteLine(val.ToString());
            }
            writer.WriteLine(distanceObj.Points.Count.ToString());
            foreach (Point pt in distanceObj.Points)
            {
                writer.WriteLine(pt.X + "," + pt.Y);
            }
            writer.WriteLine(distanceObj.View.ToString());
            return 1;
        }

        /// <summary>
        /// Writes a remove-area group: title, ID, total area, area count, then each area without a
        /// name. Each area's view line carries the group's View, not the area's own.
        /// </summary>
        private static int writeRemoveAreaData(StreamWriter writer, MeasureRemArea removeAreaList)
        {
            writer.WriteLine(_mRemoveAreaListTitle);
            writer.WriteLine(removeAreaList.ID.ToString());
            writer.WriteLine(removeAreaList.TotalAreaValue.ToString());

            writer.WriteLine(removeAreaList.AreaList.Count.ToString());
            foreach (MeasureArea area in removeAreaList.AreaList)
            {
                writer.WriteLine(_mRemoveAreaTitle);
                writer.Write(area.AreaColor.A.ToString());
                writer.Write(",");
                writer.Write(area.AreaColor.R.ToString());
                writer.Write(",");
                writer.Write(area.AreaColor.G.ToString());
                writer.Write(",");
                writer.WriteLine(area.AreaColor.B.ToString());
                string type;
                if (area is MeasureAreaPolygon)
                    type = "Poly";
                else
                    type = "Rect";
                writer.WriteLine(type);

                writer.WriteLine(area.Points.Count.ToString());
                foreach (Point pt in area.Points)
                {
                    writer.WriteLine(pt.X + "," + pt.Y);
                }
                writer.WriteLine(area.AreaValue.ToString());
                writer.WriteLine(removeAreaList.View.ToString());
            }

            return 1;

        }

        /// <summary>
        /// Builds one part from the lines after its PartData title and appends it to partList.
        /// versionCode decides which optional lines exist: above 1 the usage flag, remove-area
        /// total and line kind, above 2 the view lines. A missing or malformed line throws from
        /// Parse.
        /// </summary>
        private static int readPartData(StreamReader reader, List<BuildingPartObject> partList, int versionCode)
        {
            string temp;
            BuildingPartObject part = new BuildingPartObject();
            //read part object's id
            temp = reader.ReadLine();
            // Several values read here are also echoed to the console.
            part.partID = int.Parse(temp);
            Console.WriteLine(temp);

            //read part's color
            temp = reader.ReadLine();
            string[] tempColor = temp.Split(',');
            Console.WriteLine(temp);
            // Colour fields are in A,R,G,B order, matching Color.FromArgb(alpha, red, green,
            // blue).
            part.partColor = Color.FromArgb(int.Parse(tempColor[0]), int.Parse(tempColor[1]),
                                    int.Parse(tempColor[2]), int.Parse(tempColor[3]));

            //read part's name
            temp = reader.ReadLine();
            part.partName = temp;
            Console.WriteLine(temp);

            //read usage status of the part
            if (versionCode > 1)
            {
                // Version 1 files have no usage line, so their parts default to used (1).
                temp = reader.ReadLine();
                part.partUsed = int.Parse(temp);
            }
            else
                part.partUsed = 1;

            temp = reader.ReadLine();
            part.resultIndex = int.Parse(temp);

            temp = reader.ReadLine();
            part.totalAreaValue = double.Parse(temp);
            Console.WriteLine(temp);

            temp = reader.ReadLine();
            part.totalDistance = double.Parse(temp);
            Console.WriteLine(temp);

            // Skips the TargetAreaList title without checking it.
            temp = reader.ReadLine();
            //read target areas of the selected part
            //1. first, target areas data
            temp = reader.ReadLine();
            int targetAreaCount = int.Parse(temp);
            Console.WriteLine(temp);
            for (int i = 0; i < targetAreaCount; i++)
            {
                // Each target area read also appends one remove-area group, keeping the two lists
                // index-aligned as SaveTXT expects.
                readTargetAreaData(reader, part.targetAreaList, part.removeAreaList, versionCode);
            }

            //2. second, remove areas data
            // goes to readTargetAreaData()

            temp = reader.ReadLine();
            //3. third, distance data
            temp = reader.ReadLine();
            // The line read just before skipped the DistanceAreaList title; this one holds the
            // number of lines.
            int distanceCount = int.Parse(temp);
            Console.WriteLine(temp);
            for (int i = 0; i < distanceCount; i++)
            {
                readDistanceData(reader, part.distanceList, versionCode);
            }

            // The part is added only after its whole block parsed, so a throw leaves no half-built
            // part in the list.
            partList.Add(part);
            return 1;
        }

        /// <summary>
        /// Reads one target area into targetAreaList, then its remove-area group into
        /// removeAreaList. The first ReadLine skips the TargetArea title.
        /// </summary>
        private static int readTargetAreaData(StreamReader reader, List<MeasureArea> targetAreaList, List<MeasureRemArea> removeAreaList, int versionCode)
        {
            string line = reader.ReadLine();
            line = reader.ReadLine();
            Console.WriteLine(line);
            string[] colorVal = line.Split(',');
            Color c = Color.FromArgb(int.Parse(colorVal[0]), int.Parse(colorVal[1]),
                                    int.Parse(colorVal[2]), int.Parse(colorVal[3]));

            line = reader.ReadLine();
            int flag = 0;
            if (line.ToLower() == "poly")
            {
                flag = 1;
                // A loaded polygon is marked completed, since all its points come from the file.
                MeasureAreaPolygon obj = new MeasureAreaPolygon(c);
                obj.Completed = true;
                targetAreaList.Add(obj);
            }
            else
            {
                flag = 2;
                targetAreaList.Add(new MeasureAreaRectangle(c));
            }

            // The area just added is the last element, whichever kind it is.
            MeasureArea areaObj = targetAreaList[targetAreaList.Count - 1];

            line = reader.ReadLine();
            areaObj.AreaName = line;

            line = reader.ReadLine();
            int numPt = int.Parse(line);
            if (flag == 1)
            {
                for (int i = 0; i < numPt; i++)
                {
                    line = reader.ReadLine();
                    string[] position = line.Split(',');
                    areaObj.AddPoint(int.Parse(position[0]), int.Parse(position[1]));
                }
            }
            else
            {
                // For a rectangle, AddPoint is used for the first saved point and RemoveRange(1,
                // 3) then drops three points after it, which needs at least four points and leaves
                // only the first; the remaining saved points are appended to Points as written.
                string[] position = null;
                if (numPt > 0)
                {
                    line = reader.ReadLine();
                    position = line.Split(',');
                    areaObj.AddPoint(int.Parse(position[0]), int.Parse(position[1]));
                    areaObj.Points.RemoveRange(1, 3);
                }
                for (int i = 1; i < numPt; i++)
                {
                    line = reader.ReadLine();
                    position = line.Split(',');
                    areaObj.Points.Add(new Point(int.Parse(position[0]), int.Parse(position[1])));
                }
            }

            line = reader.ReadLine();
            areaObj.PartsId = int.Parse(line);

            line = reader.ReadLine();
            areaObj.ID = int.Parse(line);

            line = reader.ReadLine();
            // An empty pitch leaves RoofAngle unchanged. Otherwise trailing spaces are trimmed and
            // the text split on spaces: with two or more words the second is looked up, so "a b"
            // gives "b"; with one word that word is used.
            areaObj.PitchOfRoof = line;
            if (areaObj.PitchOfRoof.Length > 0)
            {
                string pitch = areaObj.PitchOfRoof.TrimEnd(' ');
                string[] pitchs = pitch.Split(' ');
                if (pitchs.Length > 1)
                    areaObj.RoofAngle = Utils.GetRoofAngleFromName(pitchs[1]);
                else
                    areaObj.RoofAngle = Utils.GetRoofAngleFromName(pitchs[0]);
            }

            line = reader.ReadLine();
            areaObj.AreaValue = double.Parse(line);

            if (versionCode > 2)
            {
                line = reader.ReadLine();
                // An unknown view name makes Enum.Parse throw.
                areaObj.View = (ViewType)Enum.Parse(typeof(ViewType), line, true);
            }
            else
            {
                areaObj.View = ViewType.None;
            }
            //read child remove areas data
            readRemoveAreaData(reader, removeAreaList, versionCode);

            return 1;
        }

        /// <summary>
        /// Reads one remove-area group, adding it to removeAreaList before its fields are filled.
        /// Its total area and view end up derived from the areas read, not from the stored lines.
        /// </summary>
        private static int readRemoveAreaData(StreamReader reader, List<MeasureRemArea> removeAreaList, int versionCode)
        {
            string line = reader.ReadLine();
            MeasureRemArea newObj = new MeasureRemArea();
            removeAreaList.Add(newObj);
            // The first read skipped the RemoveAreaList title; this line is the group ID.
            line = reader.ReadLine();

            newObj.ID = int.Parse(line);

            if (versionCode > 1)
            {
                line = reader.ReadLine();

                // This stored total is replaced by the sum of the areas below, so it does not
                // reach the result.
                newObj.TotalAreaValue = double.Parse(line);
            }

            line = reader.ReadLine();

            int areaCount = int.Parse(line);
            double tempVal = 0;
            // Stays None when the group has no areas or the file has no view lines.
            ViewType tempView = ViewType.None;
            for (int i = 0; i < areaCount; i++)
            {
                // The first of these two reads skips the RemoveArea title.
                line = reader.ReadLine();
                line = reader.ReadLine();
                Console.WriteLine(line);
                string[] colorVal = line.Split(',');
                Color c = Color.FromArgb(int.Parse(colorVal[0]), int.Parse(colorVal[1]),
                                        int.Parse(colorVal[2]), int.Parse(colorVal[3]));

                line = reader.ReadLine();
                int flag = 0;
                if (line.ToLower() == "poly")
                {
                    flag = 1;
                    MeasureAreaPolygon obj = new MeasureAreaPolygon(c);
                    obj.Completed = true;
                    newObj.AddArea(obj);
                }
                else
                {
                    flag = 2;
                    newObj.AddArea(new MeasureAreaRectangle(c));
                }

                MeasureArea areaObj = newObj.AreaList[newObj.AreaList.Count - 1];

                line = reader.ReadLine();
                int numPt = int.Parse(line);
                if (flag == 1)
                {
                    for (int j = 0; j < numPt; j++)
                    {
                        line = reader.ReadLine();
                        string[] position = line.Split(',');
                        areaObj.AddPoint(int.Parse(position[0]), int.Parse(position[1]));
                    }
                }
                else
                {
                    if (numPt > 0)
                    {
                        line = reader.ReadLine();
                        string[] position = line.Split(',');
                        areaObj.AddPoint(int.Parse(position[0]), int.Parse(position[1]));
                        // As with target rectangles, only the first point is kept and the rest are
                        // appended directly; with zero points the area stays as constructed.
                        areaObj.Points.RemoveRange(1, 3);
                        for (int j = 1; j < numPt; j++)
                        {
                            line = reader.ReadLine();
                            position = line.Split(',');
                            areaObj.Points.Add(new Point(int.Parse(position[0]), int.Parse(position[1])));
                        }
                    }
                }

                line = reader.ReadLine();
                areaObj.AreaValue = double.Parse(line);

                if (versionCode > 2)
                {
                    line = reader.ReadLine();
                    areaObj.View = (ViewType)Enum.Parse(typeof(ViewType), line, true);
                    // The group takes the view of its last area; SaveTXT writes the same group
                    // view for every area.
                    tempView = areaObj.View;
                }
                else
                {
                    areaObj.View = ViewType.None;
                }
                tempVal += areaObj.AreaValue;
            }

            // For areas of 2.5 and 1.5 the group total becomes 4.0.
            newObj.TotalAreaValue = tempVal;
            newObj.View = tempView;
            return 1;
        }

        /// <summary>
        /// Reads one measured line and appends it only after all its fields parsed. The first
        /// ReadLine skips the DistanceArea title.
        /// </summary>
        private static int readDistanceData(StreamReader reader, List<MeasureLine> distanceObjList, int versionCode)
        {
            string line = reader.ReadLine();
            line = reader.ReadLine();
            Console.WriteLine(line);
            string[] colorVal = line.Split(',');
            Color c = Color.FromArgb(int.Parse(colorVal[0]), int.Parse(colorVal[1]),
                                    int.Parse(colorVal[2]), int.Parse(colorVal[3]));
            // Files before version 2 have no kind line, so their lines load as polylines.
            bool isPolyline = true;
            if (versionCode > 1)
            {
                line = reader.ReadLine();
                // Only flag 1 gives a segmented line; any other number keeps the polyline.
                int flag = int.Parse(line);
                if (flag == 1)
                {
                    isPolyline = false;
                }
            }

            MeasureLine newObj = null;
            if (isPolyline)
            {
                newObj = new MeasurePolyLine(c);
            }
            else
                newObj = new MeasureSegmentedLine(c);

            line = reader.ReadLine();
            newObj.LineName = line;

            line = reader.ReadLine();
            newObj.PartsId = int.Parse(line);

            line = reader.ReadLine();
            newObj.ID = int.Parse(line);

            line = reader.ReadLine();
            int numOfVal = int.Parse(line);
            for (int i = 0; i < numOfVal; i++)
            {
                line = reader.ReadLine();
                newObj.DistanceList.Add(double.Parse(line));
            }
            line = reader.ReadLine();
            int numPt = int.Parse(line);
            for (int i = 0; i < numPt; i++)
            {
                line = reader.ReadLine();
                string[] position = line.Split(',');
                newObj.AddPoint(int.Parse(position[0]), int.Parse(position[1]));
            }
            
            if (versionCode > 2)
            {
                line = reader.ReadLine();
                newObj.View = (ViewType)Enum.Parse(typeof(ViewType), line, true);
            }
            else
            {
                //set none for the old version
                newObj.View = ViewType.None;
            }
            distanceObjList.Add(newObj);
            return 1;
        }

        /// <summary>
        /// Loads the comma-separated part list: a header line, then name,R,G,B with an optional
        /// usage field. Parts get IDs 0, 1, 2 in the order of accepted lines, and lines with fewer
        /// than four fields are skipped without using an ID. Returns 0 unless it throws.
        /// </summary>
        public static int readInitialPart(string fileName, ref List<BuildingPartObject> partList)
        {
            string line;
            StreamReader reader = null;
            string[] tmpPart = null;
            int partIndex = 0;
            try
            {
                // Read with Encoding.Default, the same encoding writeInitialPart writes with.
                reader = new StreamReader(fileName, Encoding.Default);

                // The list is cleared only after the file has opened, so a missing file leaves the
                // caller's parts in place.
                if (partList.Count > 0)
                {
                    partList.Clear();
                }

                // The first line is the header and is skipped.
                line = reader.ReadLine();
                while ((line = reader.ReadLine()) != null)
                {
                    tmpPart = line.Split(',');
                    if (tmpPart.Length >= 4)
                    {
                        BuildingPartObject newObj = new BuildingPartObject();
                        newObj.partName = tmpPart[0];
                        // The three-component FromArgb sets alpha to 255, so every loaded colour
                        // is opaque.
                        newObj.partColor = Color.FromArgb(int.Parse(tmpPart[1]), int.Parse(tmpPart[2]), int.Parse(tmpPart[3]));
                        // Only exactly five fields read the usage value; four fields, or six and
                        // more, default to 1. A name containing a comma shifts all later fields.
                        if (tmpPart.Length == 5)
                        {
                            newObj.partUsed = int.Parse(tmpPart[4]);
                        }
                        else
                            newObj.partUsed = 1;
                        newObj.partID = partIndex;
                        partIndex++;
                        partList.Add(newObj);

                    }
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
            }

            return 0;
        }

        /// <summary>
        /// Same parsing as the other overload, into three parallel lists that gain one entry each
        /// per accepted line and so stay index-aligned.
        /// </summary>
        public static int readInitialPart(string fileName, ref List<string> partNameList, ref List<Color> partColorList, ref List<int> isUsedList)
        {
            string line;
            StreamReader reader = null;
            string[] tmpPart = null;
            try
            {
                reader = new StreamReader(fileName, Encoding.Default);
                line = reader.ReadLine();
                // Cleared after the file opens and its header is read, so a file that cannot be
                // opened leaves all three lists intact.
                partNameList.Clear();
                partColorList.Clear();
                isUsedList.Clear();
                while ((line = reader.ReadLine()) != null)
                {
                    tmpPart = line.Split(',');
                    if (tmpPart.Length >= 4)
                    {

                        partNameList.Add(tmpPart[0]);
                        partColorList.Add(Color.FromArgb(int.Parse(tmpPart[1]), int.Parse(tmpPart[2]), int.Parse(tmpPart[3])));
                        if (tmpPart.Length == 5)
                        {
                            isUsedList.Add(int.Parse(tmpPart[4]));
                        }
                        else
                            isUsedList.Add(1);
                    }
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
            }

            return 0;
        }

        /// <summary>
        /// Overwrites the file with the header and version string, then name,R,G,B,usage per part.
        /// Alpha is not written, so readInitialPart brings every colour back with alpha 255.
        /// Returns 0 unless it throws.
        /// </summary>
        public static int writeInitialPart(string fileName, List<BuildingPartObject> partList)
        {
            StreamWriter writer = null;
            try
            {
                writer = new StreamWriter(fileName, false, Encoding.Default);
                writer.WriteLine("KeisokuExpress Initial File " + _mVersion);
                foreach (BuildingPartObject part in partList)
                {

                    writer.WriteLine(part.partName + "," + part.partColor.R.ToString() + "," + part.partColor.G.ToString()
                                        + "," + part.partColor.B.ToString() + "," + part.partUsed.ToString());
                }
            }
            finally
            {
                if (writer != null)
                {
                    writer.Close();
                }
            }
            return 0;
        }

        /// <summary>
        /// Same format from parallel lists; partNameList sets the row count, so the colour and
        /// usage lists need at least as many entries.
        /// </summary>
        public static int writeInitialPart(string fileName, List<string> partNameList, List<Color> partColorList, List<int> isUsedList)
        {
            StreamWriter writer = null;
            try
            {
                writer = new StreamWriter(fileName, false, Encoding.Default);
                writer.WriteLine("KeisokuExpress Initial File " + _mVersion);
                for (int i = 0; i < partNameList.Count; i++)
                {

                    writer.WriteLine(partNameList[i] + "," + partColorList[i].R.ToString() + "," + partColorList[i].G.ToString()
                                        + "," + partColorList[i].B.ToString() + "," + isUsedList[i].ToString());
                }
            }
            finally
            {
                if (writer != null)
                {
                    writer.Close();
                }
            }
            return 0;
        }
        //////End of Part Object//////
       
        /////Start of CSV/////
        public static void SaveCSV(string path, MeasureResultFile result, DeclarationClass declaration)
        {
            // Both objects write to the same path: the result first, then the declaration when it
            // is not null.
            result.writeToCSV(path, true);
            if (declaration != null)
            {
                declaration.writeToCSV(path);
            }
            
        }

        public static void LoadCSV(string path, ref MeasureResultFile result, ref DeclarationClass declaration)
        {
            // Only the declaration is read; result is left as passed in. declaration must not be
            // null, since ReadFromCSV is called on it directly.
            declaration.ReadFromCSV(path);
        }
        /////End of CSV/////

        public static void SaveKSX(string path, List<Image> images, 
                                List<BuildingPartObject> partList, 
                                MeasureResultFile result, 
                                DeclarationClass declaration)
        {


            // Fixed names in the system temp folder; LoadKSX reads these exact names back after
            // extraction, so they must stay identical in both methods.
            string tempMPOPath = System.IO.Path.GetTempPath() + "images.mpo";
            string tempPartListPath = System.IO.Path.GetTempPath() + "partList.txt";
            string tempCSVPath = System.IO.Path.GetTempPath() + "declaration.csv";

            SaveMPO(tempMPOPath, images);
            
            SaveTXT(tempPartListPath, partList);
            
            SaveCSV(tempCSVPath, result, declaration);

           

            // We put all the files into the list for the archive

            var files = new[] { tempPartListPath, tempMPOPath, tempCSVPath };



            // All three files go into one archive at path.
            Tar.CreateArchive(path, files);



            // Delete the temp-files

            System.IO.File.Delete(tempMPOPath);
            // The temp copies are deleted only when every step above completed.
            System.IO.File.Delete(tempPartListPath);
            System.IO.File.Delete(tempCSVPath);
        
        }

        /// <summary>
        /// Extracts a SaveKSX archive into the temp folder and reads the three files back. Every
        /// exception is caught and dropped, so the caller sees failure only through references left
        /// unchanged; the temp files are deleted either way.
        /// </summary>
        public static void LoadKSX(string path, 
                                    ref List<Image> images, 
                                    ref List<BuildingPartObject> partList,
                                    ref MeasureResultFile result,
                                    ref DeclarationClass declaration)
        {

            string tempMPOPath = System.IO.Path.GetTempPath() + "images.mpo";
            string tempPartListPath = System.IO.Path.GetTempPath() + "partList.txt";
            string tempCSVPath = System.IO.Path.GetTempPath() + "declaration.csv";

            try
            {

                Tar.Options options = new Tar.Options();
                options.TmpFolder = System.IO.Path.GetTempPath();
                // Extraction must produce images.mpo, partList.txt and declaration.csv in the temp
                // folder for the reads below to find them.
                Tar.Extract(path, options);

                // The part list and images are handed back only when every part has loaded, so on
                // a damaged file both keep their previous values and a null image list tells the
                // caller the load failed.
                List<BuildingPartObject> loadedPartList = LoadTXT(tempPartListPath);
                
                List<Image> loadedImages = LoadMPO(tempMPOPath);

                // The declaration is read last; LoadCSV updates the declaration object passed in
                // rather than replacing the reference.
                LoadCSV(tempCSVPath, ref result, ref declaration);
                // LoadTXT returns null for a file without the list title, and that null is handed
                // back here as the part list with no exception raised.
                partList = loadedPartList;
                images = loadedImages;
                
            }
            catch
            {
            }

            // Each delete is guarded by Exists, since extraction or loading may have failed before
            // the file appeared.
            if (System.IO.File.Exists(tempMPOPath))
            {
                System.IO.File.Delete(tempMPOPath);
            }
            if (System.IO.File.Exists(tempPartListPath))
            {
                System.IO.File.Delete(tempPartListPath);
            }
            if (System.IO.File.Exists(tempCSVPath))
            {
                System.IO.File.Delete(tempCSVPath);
            }

        }
        
    }
    
}
