using System.Collections.Generic;
using System.IO;
using System.Text;

namespace TORDAFEN
{
    /// <summary>
    /// The results shown in the results text box, one entry per measured picture.
    /// </summary>
    public class MeasureResultListClass
    {
        public List<MeasureResultClass> ResultList = new List<MeasureResultClass>();

        public void AddMeasureResult(string imageName)
        {
            ResultList.Add(new MeasureResultClass(imageName));
        }

        public MeasureResultClass GetLast()
        {
            return ResultList[ResultList.Count - 1];
        }

        public void DeleteAll()
        {
            ResultList.Clear();
        }

        /// <summary>
        /// One block per picture: the image header and name, the results header, then one
        /// "name&lt;tab&gt;value" line per area and "name&lt;tab&gt;length..." per line.
        /// </summary>
        public string GetValuesInString(string headerResults, string headerImage)
        {
            StringBuilder text = new StringBuilder();
            foreach (MeasureResultClass result in ResultList)
            {
                text.Append(headerImage + ": " + result.ImageName + "\r\n");
                text.Append(headerResults + "\r\n");
                foreach (KeyValuePair<string, double> area in result.AreaResults)
                {
                    text.Append(area.Key + "\t" + area.Value.ToString("F") + "\r\n");
                }
                foreach (KeyValuePair<string, List<double>> line in result.DistanceResults)
                {
                    text.Append(line.Key);
                    foreach (double value in line.Value)
                    {
                        text.Append("\t" + value.ToString("F"));
                    }
                    text.Append("\r\n");
                }
            }
            return text.ToString();
        }

        /// <summary>
        /// Adds one entry read from a CSV written by MeasureResultFile.writeToCSV: the image rows
        /// (label,name) name it, and each total row (,,type,part,value,unit) becomes an area result
        /// under the first block title row and a line result under the second. Detail and
        /// statement rows are skipped.
        /// </summary>
        public void ReadCSV(string fileName)
        {
            string[] lines = File.ReadAllLines(fileName, Encoding.UTF8);
            List<string> images = new List<string>();
            MeasureResultClass result = new MeasureResultClass(string.Empty);
            int block = 0;
            double value;
            // The first line is the report title.
            for (int i = 1; i < lines.Length; i++)
            {
                string[] fields = lines[i].Split(',');
                if (fields.Length == 2 && fields[0] != "")
                {
                    images.Add(fields[1]);
                }
                else if (fields.Length == 2 && fields[1] != "")
                {
                    block++;
                }
                else if (fields.Length == 6 && fields[0] == "" && double.TryParse(fields[4], out value))
                {
                    if (block == 1)
                    {
                        result.AddAreaResult(fields[3], value);
                    }
                    else if (block == 2)
                    {
                        result.AddDistanceResult(fields[3], new List<double> { value });
                    }
                }
            }
            result.ImageName = string.Join(" ", images.ToArray());
            ResultList.Add(result);
        }
    }
}
