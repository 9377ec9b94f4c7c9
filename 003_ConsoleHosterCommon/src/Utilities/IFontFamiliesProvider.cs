/*
 * Declares a source that returns the available font families as a read-only collection.
 */
using System.Collections.ObjectModel;
using System.Windows.Media;

namespace ConsoleHoster.Common.Utilities
{
    public interface IFontFamiliesProvider
    {
        ReadOnlyCollection<FontFamily> GetAvailableFontFamilies();
    }
}
