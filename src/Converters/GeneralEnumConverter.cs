/*
 * Converts between a value's text and a member of the enum type given as the binding parameter,
 * and back to that member's int. Both directions parse the value's text.
 */
using System;
using System.Windows.Data;

namespace Diploma.Converters
{
    public class GeneralEnumConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Enum enumValue = null;
            if (parameter is Type)
            {
                // Enum.Parse takes a member name or a number string. A null value throws, and
                // without a Type parameter the result is null.
                enumValue = (Enum)Enum.Parse((Type)parameter, value.ToString());
            }

            return enumValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int intValue = 0;
            if (parameter is Type)
            {
                // Without a Type parameter this returns 0, whatever the value.
                intValue = (int)Enum.Parse((Type)parameter, value.ToString());
            }

            return intValue;
        }
    }
}
