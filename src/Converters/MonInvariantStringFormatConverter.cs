using System;
using System.Globalization;
using Avalonia.Data.Converters;

namespace Briretec.Mos.Administrator.Converters
{
    public sealed class MonInvariantStringFormatConverter : IValueConverter
    {
        /// <summary>
        /// Formats the value with the invariant culture; the parameter, when given, is the format
        /// string (e.g. "{0:0.###}"). Null stays null.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            return string.Format(CultureInfo.InvariantCulture, parameter as string ?? "{0}", value);
        }

        /// <summary>
        /// Parses the text back into the source type with the invariant culture.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || targetType == typeof(string) || targetType == typeof(object))
            {
                return value;
            }

            return System.Convert.ChangeType(value, Nullable.GetUnderlyingType(targetType) ?? targetType, CultureInfo.InvariantCulture);
        }
    }
}
