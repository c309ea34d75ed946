using System.Globalization;

namespace TORDAFEN
{
    /// <summary>
    /// The language of the user interface: "日本語" gives the ja-JP culture, anything else en-US.
    /// </summary>
    public static class CultureClass
    {
        private static string language = "日本語";

        public static CultureInfo culture = CultureInfo.CreateSpecificCulture("ja-JP");

        public static string Language
        {
            get { return language; }
            set
            {
                language = value;
                culture = CultureInfo.CreateSpecificCulture(value == "日本語" ? "ja-JP" : "en-US");
            }
        }
    }
}
