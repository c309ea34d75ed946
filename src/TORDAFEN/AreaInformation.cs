namespace TORDAFEN
{
    /// <summary>
    /// One area of a part in the report: name, net value, roof-pitch note and view.
    /// </summary>
    public class AreaInformation
    {
        public string areaName;
        public double areaValue;
        public string notesString;
        public string viewString;
    }
}
