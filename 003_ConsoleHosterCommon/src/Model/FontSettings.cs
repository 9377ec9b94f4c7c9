namespace ConsoleHoster.Common.Model
{
    /// <summary>
    /// The font settings that a console is shown with.
    /// </summary>
    public class FontSettings
    {
    }
}
