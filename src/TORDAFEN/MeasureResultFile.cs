using System.Collections.Generic;
using System.IO;
using System.Text;

namespace TORDAFEN
{
    /// <summary>
    /// The report of the building parts' results. The title and header fields are comma-joined
    /// texts filled in by the caller; writeToCSV lays them out with the per-part rows.
    /// </summary>
    public class MeasureResultFile
    {
        public string titleFile;
        public string titleArea;
        public string titleLength;
        public string imageFileName;
        public string imageFileNameN;
        public string imageFileNameS;
        public string imageFileNameE;
        public string imageFileNameW;
        public string headerResultDetail;
        public string headerTotalResult;
        public string titleTotalResult;
        public string titleResultDetail;
        public string areaUnit;
        public string distanceUnit;
        public string titlePart;
        public List<MeasureResultPartAreaData> areaResultList = new List<MeasureResultPartAreaData>();
        public List<MeasureResultPartDistanceData> distanceResultList = new List<MeasureResultPartDistanceData>();

        /// <summary>
        /// Writes a new UTF-8 file: the title, the image rows, then the totals, the area block
        /// under titleArea before the length block under titleLength (MeasureResultListClass.ReadCSV
        /// tells them apart by that order). With isWriteDetail one row per area and per line
        /// follows under each part's titlePart row. The type column repeats the block title, so a
        /// row reads ",,Area,name,value,unit".
        /// </summary>
        public void writeToCSV(string fileName, bool isWriteDetail)
        {
            using (StreamWriter writer = new StreamWriter(fileName, false, Encoding.UTF8))
            {
                writer.WriteLine(titleFile);
                foreach (string image in new[] { imageFileName, imageFileNameN, imageFileNameS, imageFileNameE, imageFileNameW })
                {
                    if (string.IsNullOrEmpty(image) == false)
                    {
                        writer.WriteLine(image);
                    }
                }
                writer.WriteLine();
                writer.WriteLine(titleTotalResult);
                writer.WriteLine(headerTotalResult);
                writer.WriteLine(titleArea);
                foreach (MeasureResultPartAreaData part in areaResultList)
                {
                    writer.WriteLine("," + titleArea + "," + part.partName + "," + part.totalAreaValue.ToString("F") + "," + areaUnit);
                }
                writer.WriteLine(titleLength);
                foreach (MeasureResultPartDistanceData part in distanceResultList)
                {
                    writer.WriteLine("," + titleLength + "," + part.partName + "," + part.totalDistanceValue.ToString("F") + "," + distanceUnit);
                }
                if (isWriteDetail == false)
                {
                    return;
                }

                writer.WriteLine();
                writer.WriteLine(titleResultDetail);
                writer.WriteLine(headerResultDetail);
                foreach (MeasureResultPartAreaData part in areaResultList)
                {
                    writer.WriteLine(titlePart + part.partName);
                    foreach (AreaInformation area in part.resultDetailList)
                    {
                        writer.WriteLine("," + titleArea + "," + area.areaName + "," + area.areaValue.ToString("F") + "," + areaUnit + "," + area.notesString + "," + area.viewString);
                    }
                }
                foreach (MeasureResultPartDistanceData part in distanceResultList)
                {
                    writer.WriteLine(titlePart + part.partName);
                    foreach (MeasuredResultDistanceData line in part.resultDetailList)
                    {
                        // The segment lengths follow the view column on the same row.
                        StringBuilder row = new StringBuilder("," + titleLength + "," + line.distanceName + "," + line.totalDistance.ToString("F") + "," + distanceUnit + ",," + line.viewString);
                        foreach (double segment in line.distanceDetail)
                        {
                            row.Append("," + segment.ToString("F"));
                        }
                        writer.WriteLine(row.ToString());
                    }
                }
            }
        }
    }
}
