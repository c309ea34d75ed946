using System.Drawing;

namespace TORDAFEN
{
    /// <summary>
    /// One row of the building-part settings: name, colour, usage flag and edit state.
    /// </summary>
    public class PartInformation
    {
        public string partName;
        public Color partColor;
        public int isUsed;
        public bool hasData;
        public bool dataModified;
        public bool newCreated;
    }
}
