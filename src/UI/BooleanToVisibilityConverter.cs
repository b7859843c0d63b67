/*
 * Maps true to Visible and false to Collapsed, and maps Visible back to true and every other
 * Visibility to false; values of any other type pass through unchanged in both directions.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace ZenriNex.PathEditorPro.UI
{
    /// <summary>
    /// Convert a boolean state into Visibility
    /// </summary>
    public class BooleanToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is bool)
                return (bool)value ? Visibility.Visible : Visibility.Collapsed;
            else
                return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is Visibility)
                return (Visibility)value == Visibility.Visible;
            else
                return value;
        }
    }
}
