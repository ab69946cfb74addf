/*
 * A one-way binding converter that passes non-empty strings through unchanged and turns anything
 * else (null, an empty string or a non-string value) into a single space, so the target always
 * receives some text. Converting back throws NotSupportedException.
 */
using System;
using System.Windows.Data;
using System.Windows.Controls;

namespace SilverlightBI
{
    public class DescriptionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is string)
            {
                if (string.IsNullOrEmpty((string)value))
                {
                    return " ";//empty space
                }
                else
                {
                    return value;
                }
            }
            return " ";//empty space
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
