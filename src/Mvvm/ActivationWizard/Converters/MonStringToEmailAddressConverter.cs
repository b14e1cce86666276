/*
 * Avalonia converter between MonEmailAddress and its Address string. Text that the MonEmailAddress
 * constructor rejects is silently written back as null, as in the activation-id converter.
 */
using System;
using System.Globalization;
using Avalonia.Data.Converters;
using Briretec.Mos.License;

namespace Briretec.Mos.Administrator.Mvvm.ActivationWizard.Converters
{
    /// <summary>
    /// Converts from string to (and back from) an object of type <see cref='Briretec.Mos.License.MonEmailAddress'/>.
    /// </summary>
    public sealed class MonStringToEmailAddressConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The "as" cast turns any other type into null, which then gives UnsetValue.
            var address = value as MonEmailAddress;
            if (address != null)
            {
                return address.Address;
            }

            return Avalonia.AvaloniaProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string text)
            {
                try
                {
                    return new MonEmailAddress(text);
                }
                catch (Exception)
                {
                }
            }

            // Both rejected text and non-string input end here.
            return null;
        }
    }
}
