using System.Collections.Generic;

namespace TORDAFEN
{
    /// <summary>
    /// One line of a part in the report: name, total, view and the segment lengths.
    /// </summary>
    public class MeasuredResultDistanceData
    {
        public string distanceName;
        public double totalDistance;
        public string viewString;
        public List<double> distanceDetail = new List<double>();
    }
}
