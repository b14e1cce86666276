/*
 * Avalonia converter between MonDeviceId and its Hash string. A failing constructor in ConvertBack
 * is returned to the binding as a BindingNotification error, unlike the activation-id and email
 * converters, which write null. Input of the wrong type in either direction gives UnsetValue.
 */
using System;
using System.Globalization;
using Avalonia.Data.Converters;
using JetBrains.Annotations;
using Briretec.Mos.License;

namespace Briretec.Mos.Administrator.Mvvm.ActivationWizard.Converters
{
    /// <summary>
    /// Converts from string to (and back from) an object of type <see cref='Briretec.Mos.License.MonDeviceId'/>.
    /// </summary>
    public sealed class MonStringToDeviceIdConverter : IValueConverter
    {
        public object Convert([NotNull] object value, [NotNull] Type targetType, object parameter, CultureInfo culture)
        {
            if (value is MonDeviceId id)
            {
                // The text shown is the Hash property, and ConvertBack passes that text straight
                // back to the constructor.
                return id.Hash;
            }

            return Avalonia.AvaloniaProperty.UnsetValue;
        }

        public object ConvertBack([NotNull] object value, [NotNull] Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string text)
            {
                try
                {
                    return new MonDeviceId(text);
                }
                catch (Exception exception)
                {
                    // The constructor's exception message becomes the binding error shown to the
                    // user.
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
