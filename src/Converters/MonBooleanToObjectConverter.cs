/*
 * Avalonia converter that maps a bool, or null, to one of three configurable objects, with an
 * optional inversion. ConvertBack reverses the mapping by testing object equality, so the three
 * values should differ for the round trip to be unambiguous. An input that is neither bool nor
 * null yields AvaloniaProperty.UnsetValue.
 */
using System;
using System.Globalization;
using Avalonia.Data.Converters;

namespace Briretec.Mos.Administrator.Converters
{
    public class MonBooleanToObjectConverter : IValueConverter
    {
        public object TrueValue { get; set; } = true;
        public object FalseValue { get; set; } = false;
        public object NullValue { get; set; } = false;
        /// <summary>
        /// When true, Convert swaps the mapping: true gives FalseValue and false gives TrueValue.
        /// ConvertBack does not read this flag.
        /// </summary>
        public bool Inverse { get; set; } = false;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                // Null is checked first, so NullValue wins even when Inverse is set.
                return NullValue;
            }

            if (value is bool boolValue)
            {
                if (Inverse == false)
                {
                    if (boolValue == false)
                    {
                        return FalseValue;
                    }
                    else
                    {
                        return TrueValue;
                    }
                }
                else
                {
                    if (boolValue == true)
                    {
                        return FalseValue;
                    }
                    else
                    {
                        return TrueValue;
                    }
                }
            }

            // For example, a string or an int bound here gives UnsetValue, which the binding
            // treats as no value.
            return Avalonia.AvaloniaProperty.UnsetValue;
        }

        /// <summary>
        /// Compares by value, and NullValue is tested first. With the defaults, NullValue and
        /// FalseValue are both false, so false converts back to null, not to false.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {

            if (Equals(value, NullValue))
            {
                return null;
            }

            if (Equals(value, TrueValue))
            {
                return true;
            }
            else if (Equals(value, FalseValue))
            {
                return false;
            }
            else
            {
                // A value equal to none of the three configured objects writes nothing meaningful
                // back.
                return Avalonia.AvaloniaProperty.UnsetValue;
            }
        }
    }
}
