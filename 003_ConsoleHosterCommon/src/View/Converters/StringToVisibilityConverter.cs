/*
 * WPF value converter that shows an element only when the bound value's text is non-empty, and
 * collapses it otherwise.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ConsoleHoster.Common.View.Converters
{
    public class StringToVisibilityConverter : IValueConverter
    {
        public object Convert(object argValue, Type argTargetType, object argParameter, CultureInfo argCulture)
        {
            // Null stays null instead of calling ToString on it. Any other object is turned into
            // text, so the number 0 becomes "0" and shows the element.
            var stringValue = argValue == null ? null : argValue.ToString();
            return (string.IsNullOrEmpty(stringValue)) ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object argValue, Type argTargetType, object argParameter, CultureInfo argCulture)
        {
            throw new NotImplementedException();
        }
    }
}
