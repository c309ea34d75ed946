namespace TORDAFEN
{
    /// <summary>
    /// Mouse tools (the FunctionInt numbers) and point positions of the rectangle figures.
    /// </summary>
    public static class Constants
    {
        public const int FUNCTION_NONE = -1;
        public const int FUNCTION_OBJECT_POINT1 = 1;
        public const int FUNCTION_AREA_POINT = 2;
        public const int FUNCTION_AREAREM_POINT = 3;
        public const int FUNCTION_WALLREGION_ADD1 = 4;
        public const int FUNCTION_LINE_POLYGON1 = 5;
        public const int FUNCTION_LINE_POLYGON3 = 9;
        public const int FUNCTION_VIEW_RECTANGLE = 10;
        public const int FUNCTION_LINE_POLYGON2 = 11;

        // A rectangle keeps its first corner; DeletteRangeOfPoints(SE, NW) drops the other three.
        public const int POINT_POSITION_SE = 1;
        public const int POINT_POSITION_NW = 3;
    }
}
