/*
 * Avalonia converter between MonTextId and its Text string. Input of the wrong type in either
 * direction gives UnsetValue.
 */
using System;
using System.Globalization;
using Avalonia.Data.Converters;
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Administrator.Converters
{
    public class MonTextIdToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is MonTextId textId)
            {
                return textId.Text;
            }
            else
            {
                return Avalonia.AvaloniaProperty.UnsetValue;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is string textValue))
            {
                return Avalonia.AvaloniaProperty.UnsetValue;
            }

            // The converter does no checking of its own: any string, including an empty one, goes
            // to the MonTextId constructor as it is.
            return new MonTextId(textValue);
        }
    }
}
