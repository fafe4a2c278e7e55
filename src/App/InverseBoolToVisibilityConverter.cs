using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace App
{
    /// <summary>
    /// InverseBoolToVisibilityConverter is a class, which allows to convert bool values to visibility, hiding on true.
    /// </summary>
    internal sealed class InverseBoolToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a bool; null or any other type throws on the cast.
            if ((bool)value)
            {
                // Hidden keeps the element's layout space, unlike Collapsed, so nearby controls do
                // not move.
                return Visibility.Hidden;
            }
            else
            {
                return Visibility.Visible;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
