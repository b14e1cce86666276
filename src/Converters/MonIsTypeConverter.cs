using System;
using System.Globalization;
using Avalonia.Data.Converters;

namespace Briretec.Mos.Administrator.Converters
{
    /// <summary>
    /// How <see cref="MonIsTypeConverter"/> compares the value's type with the parameter type.
    /// </summary>
    public enum MonIsTypeConverterMode
    {
        /// <summary>
        /// The value's type is exactly the parameter type.
        /// </summary>
        Equals,

        /// <summary>
        /// The value is an instance of the parameter type or of a type derived from it.
        /// </summary>
        Is
    }

    public sealed class MonIsTypeConverter : IValueConverter
    {
        public MonIsTypeConverterMode ConverterMode { get; set; } = MonIsTypeConverterMode.Is;

        /// <summary>
        /// Tests the value against the type given as the parameter. Null is never of a type.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || !(parameter is Type type))
            {
                return false;
            }

            return ConverterMode == MonIsTypeConverterMode.Equals ? value.GetType() == type : type.IsInstanceOfType(value);
        }

        /// <summary>
        /// One-way only.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Avalonia.AvaloniaProperty.UnsetValue;
        }
    }
}
