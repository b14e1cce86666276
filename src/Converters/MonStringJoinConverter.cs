/*
 * One-way Avalonia converter that joins a sequence of strings with Separator. Input that is not a
 * string sequence gives UnsetValue.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Avalonia.Data.Converters;

namespace Briretec.Mos.Administrator.Converters
{
    public sealed class MonStringJoinConverter : IValueConverter
    {
        /// <summary>
        /// The separator used to join the strings together.
        /// </summary>
        public string Separator { get; set; } = ", ";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is IEnumerable<string> textList)
            {
                // For example, ["a", "b"] gives "a, b" with the default separator. An empty
                // sequence gives "", and null items join as empty text.
                return string.Join(Separator, textList);
            }
            else
            {
                return Avalonia.AvaloniaProperty.UnsetValue;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Nothing is ever written back to the source.
            return Avalonia.AvaloniaProperty.UnsetValue;
        }
    }
}
