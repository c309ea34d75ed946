using System;
using System.Globalization;

namespace TORDAFEN
{
    public static partial class Utils
    {
        /// <summary>
        /// The pitch in degrees of a roof-pitch name given as rise per 10 units of run, such as
        /// "4寸" (atan(4 / 10) ≈ 21.8°) or "10寸" (45°).
        /// </summary>
        public static double GetRoofAngleFromName(string name)
        {
            double rise = double.Parse(name.TrimEnd('寸'), CultureInfo.InvariantCulture);
            return Math.Atan(rise / 10.0) * 180.0 / Math.PI;
        }
    }
}
