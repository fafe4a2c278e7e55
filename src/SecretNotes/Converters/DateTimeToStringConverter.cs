using System;
using System.Globalization;
using System.Windows.Data;

namespace SecretNotes.Converters
{
    /// <summary>
    /// DateTimeToStringConverter is a class, which allows to convert DateTime? objects to string objects.
    /// </summary>
    public sealed class DateTimeToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter is used as a format string; the culture argument is ignored, so the
            // current thread culture applies. Non-DateTime values give null.
            return value is DateTime dateTime ? (parameter?.ToString() is string format ? dateTime.ToString(format) : dateTime.ToString()) : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
