/*
 * Formats how long ago a date was, relative to a current time, as a single coarse unit: months,
 * weeks, days, hours or minutes, with a fixed string when none applies. The single-value Convert
 * pairs the bound date with DateTimeStore.DateTimeNow and forwards to the multi-value Convert,
 * which a MultiBinding can also call directly with both dates. Non-dates, and dates in year 2000
 * or earlier, yield the converter parameter as text.
 */
using SecretNotes.Models;
using System;
using System.Globalization;
using System.Windows.Data;

namespace SecretNotes.Converters
{
    /// <summary>
    /// DateTimeToFrendlyStringConverter is a class, which allows to convert DateTime? objects to string objects.
    /// </summary>
    public sealed class DateTimeToFrendlyStringConverter : IMultiValueConverter, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Convert(new[] { value, DateTimeStore.DateTimeNow }, targetType, parameter, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values[0] is DateTime sourceDate && sourceDate.Year > 2000 && values[1] is DateTime dateTimeNow)
            {
                // Calendar years between the two dates, so the month total counts across them.
                int y = dateTimeNow.Year - sourceDate.Year;

                // Whole months, minus one when the day of month has not yet been reached. For
                // example, 10 Jan to 5 Mar gives 3 - 1 = 2, then 1.
                int m = dateTimeNow.Month - sourceDate.Month + 12 * y;
                if (dateTimeNow.Day < sourceDate.Day)
                    m--;

                int d;
                // Days since the last month boundary, wrapping with the length of the source
                // month. For example, 28 Jan to 3 Feb gives 31 - 28 + 3 = 6.
                if (dateTimeNow.Day >= sourceDate.Day)
                    d = dateTimeNow.Day - sourceDate.Day;
                else
                    d = DateTime.DaysInMonth(sourceDate.Year, sourceDate.Month) - sourceDate.Day + dateTimeNow.Day;

                // Integer division, so 6 days give 0 weeks and 13 give 1.
                int w = d / 7;

                int h = dateTimeNow.Hour - sourceDate.Hour;
                // Adds a day of hours when the day of month is later, and drops one when the
                // minute is not yet reached. For example, 10:50 on the 4th to 9:20 on the 5th
                // gives -1 + 24 - 1 = 22.
                if (dateTimeNow.Day > sourceDate.Day)
                    h += 24;
                if (dateTimeNow.Minute < sourceDate.Minute)
                    h--;

                int min = dateTimeNow.Minute - sourceDate.Minute;
                // Adds 60 when the hour is later, so 10:50 to 11:20 gives 20 - 50 + 60 = 30.
                if (dateTimeNow.Hour > sourceDate.Hour)
                    min += 60;

                // Units are tested from largest to smallest, so the first positive one wins.
                // Counts above one are passed to string.Format, and exactly one returns a fixed
                // string.
                if (m > 1)
                {
                    return string.Format($"{701:Resources}", m);
                }

                if (m == 1)
                {
                    return $"{730:Resources}";
                }

                if (w > 1)
                {
                    return string.Format($"{757:Resources}", w);
                }

                if (w == 1)
                {
                    return $"{784:Resources}";
                }

                if (d > 1)
                {
                    return string.Format($"{801:Resources}", d);
                }

                if (d == 1)
                {
                    return $"{826:Resources}";
                }

                if (h > 1)
                {
                    return string.Format($"{845:Resources}", h);
                }

                if (h == 1)
                {
                    return $"{872:Resources}";
                }

                if (min > 1)
                {
                    return string.Format($"{897:Resources}", min);
                }

                if (min == 1)
                {
                    return $"{928:Resources}";
                }

                // Reached when every unit is zero or negative, including a source date later than
                // now.
                return $"{957:Resources}";
            }
            return System.Convert.ToString(parameter);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
