/*
 * One-way WPF value converter that turns an enum value into its description text through
 * EnumHelpers.GetEnumDescription; converting back always throws.
 */
using System;
using org.daldevel.games.JAguns.data;

namespace org.daldevel.games.JAguns
{
    [System.Windows.Data.ValueConversion(typeof(string), typeof(string))]
    public class EnumDescriptionConverter : System.Windows.Data.IValueConverter
    {
        public object? Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null source passes through as null instead of throwing.
            if (value == null)
                return null;

            // Non-enum sources and non-string targets throw an exception instead of being
            // converted.
            if (!(value is Enum))
                throw new InvalidOperationException("The source must be an enum value");

            if (targetType != typeof(string))
                throw new InvalidOperationException("The target must be a string");

            return EnumHelpers.GetEnumDescription((Enum)value);
        }

        public object? ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Conversion of a description to an enum value is not supported");
        }
    }
}
