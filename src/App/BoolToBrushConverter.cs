/*
 * Maps a bound bool to one of two brushes looked up in the running application's resources, and
 * conversion back is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace App
{
    /// <summary>
    /// BoolToBrushConverter is a class, which allows to convert bool values to brushes.
    /// </summary>
    internal sealed class BoolToBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unboxing cast throws for a null or non-bool value. False picks the first
            // resource key and true the second, and `as` yields null if that resource is not a
            // SolidColorBrush.
            if (!(bool)value)
            {
                return Application.Current.FindResource($"{702:Resources}") as SolidColorBrush;
            }
            else
            {
                return Application.Current.FindResource($"{703:Resources}") as SolidColorBrush;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
