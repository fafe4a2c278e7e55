/*
 * Turns a bound bool into a display value chosen by the converter parameter. One parameter value
 * yields one of two application resources, another yields one of two fixed strings, and any other
 * parameter yields null. Binding back is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace App
{
    /// <summary>
    /// ParameterBoolToLabelConverter is a class, which allows to convert bool values to a resource or a text, chosen by the parameter.
    /// </summary>
    internal sealed class ParameterBoolToLabelConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // parameter.ToString() throws when no ConverterParameter is set, and the cast on the
            // next line throws for a null or non-bool value.
            string imageNameForFoundItem = parameter.ToString();
            bool isPasswordCorrect = (bool)value;

            if (imageNameForFoundItem == $"{704:Resources}")
            {
                if (isPasswordCorrect)
                {
                    return Application.Current.FindResource($"{705:Resources}");
                }
                else
                {
                    return Application.Current.FindResource($"{706:Resources}");
                }
            }

            // Unlike the branch above, this one returns its strings directly instead of using them
            // as resource keys.
            if (imageNameForFoundItem == $"{725:Resources}")
            {
                if (isPasswordCorrect)
                {
                    return $"{729:Resources}";
                }
                else
                {
                    return $"{741:Resources}";
                }
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
