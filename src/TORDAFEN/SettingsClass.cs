namespace TORDAFEN
{
    /// <summary>
    /// Settings of the main window, handed on to DeclarationForm. No setting is read by the
    /// present code, so it holds none.
    /// </summary>
    public class SettingsClass
    {
    }
}
