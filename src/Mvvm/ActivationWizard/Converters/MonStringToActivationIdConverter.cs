/*
 * Avalonia converter between MonActivationId and its Id string. If the constructor throws in
 * ConvertBack, the exception is swallowed and null is written to the source instead of raising a
 * binding error.
 */
using System;
using System.Globalization;
using Avalonia.Data.Converters;
using Briretec.Mos.License;

namespace Briretec.Mos.Administrator.Mvvm.ActivationWizard.Converters
{
    /// <summary>
    /// Converts from string to (and back from) an object of type <see cref='Briretec.Mos.License.MonActivationId'/>.
    /// </summary>
    public sealed class MonStringToActivationIdConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is MonActivationId id)
            {
                return id.Id;
            }

            return Avalonia.AvaloniaProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string text)
            {
                try
                {
                    return new MonActivationId(text);
                }
                catch (Exception)
                {
                }
            }

            // Non-string input also writes null, whereas Convert returns UnsetValue for input of
            // the wrong type.
            return null;
        }
    }
}
