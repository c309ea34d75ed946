using System.Collections.Generic;

namespace TORDAFEN
{
    /// <summary>
    /// The lines of one building part in the report, with the part's total.
    /// </summary>
    public class MeasureResultPartDistanceData
    {
        public string partName;
        public double totalDistanceValue;
        public List<MeasuredResultDistanceData> resultDetailList = new List<MeasuredResultDistanceData>();
    }
}
