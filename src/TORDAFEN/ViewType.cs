namespace TORDAFEN
{
    /// <summary>
    /// The view a figure belongs to: None is the single picture, the others the four elevations.
    /// The names are written to and read from the project file.
    /// </summary>
    public enum ViewType
    {
        None,
        North,
        South,
        East,
        West,
        All
    }
}
