/*
 * Avalonia converter between a Guid and its text. Text that Guid.Parse rejects comes back as a
 * BindingNotification error, and input of the wrong type gives UnsetValue.
 */
using System;
using System.Globalization;
using Avalonia.Data.Converters;

namespace Briretec.Mos.Administrator.Converters
{
    public class MonStringToGuidConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Guid guidValue)
            {
                // The "D" format gives 32 hex digits in hyphenated 8-4-4-4-12 groups.
                return guidValue.ToString("D");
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
                    // Guid.Parse also accepts the other standard layouts, such as braces or no
                    // hyphens, so the text read back can differ from the text shown.
                    return Guid.Parse(stringValue);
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
