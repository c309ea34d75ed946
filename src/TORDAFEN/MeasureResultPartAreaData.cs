using System.Collections.Generic;

namespace TORDAFEN
{
    /// <summary>
    /// The areas of one building part in the report, with the part's total.
    /// </summary>
    public class MeasureResultPartAreaData
    {
        public string partName;
        public double totalAreaValue;
        public List<AreaInformation> resultDetailList = new List<AreaInformation>();
    }
}
