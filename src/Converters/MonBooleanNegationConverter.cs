using System;
using System.Globalization;
using Avalonia.Data.Converters;

namespace Briretec.Mos.Administrator.Converters
{
    public sealed class MonBooleanNegationConverter : IValueConverter
    {
        /// <summary>
        /// Negates a bool. Any non-bool yields UnsetValue.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool boolValue)
            {
                return !boolValue;
            }

            return Avalonia.AvaloniaProperty.UnsetValue;
        }

        /// <summary>
        /// The negation is its own inverse, so two-way bindings write the negated value back.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Convert(value, targetType, parameter, culture);
        }
    }
}
