/*
 * Avalonia converter between a byte array and its Base64 text. Invalid Base64 in ConvertBack comes
 * back as a BindingNotification error instead of an exception. Input of the wrong type in either
 * direction gives UnsetValue.
 */
using System;
using System.Globalization;
using Avalonia.Data.Converters;

namespace Briretec.Mos.Administrator.Converters
{
    public class MonStringBase64Converter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is byte[] byteValue)
            {
                return System.Convert.ToBase64String(byteValue);
            }
            else
            {
                return Avalonia.AvaloniaProperty.UnsetValue;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string stringValue)
            {
                try
                {
                    // FromBase64String throws FormatException for bad characters or a bad length.
                    // For example, "abc" is three characters, not a multiple of four.
                    return System.Convert.FromBase64String(stringValue);
                }
                catch (Exception exception)
                {
                    return new Avalonia.Data.BindingNotification(exception, Avalonia.Data.BindingErrorType.Error);
                }
            }
            else
            {
                return Avalonia.AvaloniaProperty.UnsetValue;
            }
        }
    }
}
