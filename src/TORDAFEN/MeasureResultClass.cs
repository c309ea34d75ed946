using System.Collections.Generic;

namespace TORDAFEN
{
    /// <summary>
    /// The results measured on one picture: named areas and named lines with their lengths.
    /// </summary>
    public class MeasureResultClass
    {
        public string ImageName;
        public List<KeyValuePair<string, double>> AreaResults = new List<KeyValuePair<string, double>>();
        public List<KeyValuePair<string, List<double>>> DistanceResults = new List<KeyValuePair<string, List<double>>>();

        public MeasureResultClass(string imageName)
        {
            ImageName = imageName;
        }

        public void AddAreaResult(string name, double value)
        {
            AreaResults.Add(new KeyValuePair<string, double>(name, value));
        }

        /// <summary>
        /// Keeps a copy of the values, because callers clear and reuse their list.
        /// </summary>
        public void AddDistanceResult(string name, List<double> values)
        {
            DistanceResults.Add(new KeyValuePair<string, List<double>>(name, new List<double>(values)));
        }
    }
}
