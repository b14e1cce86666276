/*
 * Avalonia converter between MonNumericId and the decimal text of its Number. ConvertBack accepts
 * only a boxed uint, not text, and any other input gives UnsetValue.
 */
using System;
using System.Globalization;
using Avalonia.Data.Converters;
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Administrator.Converters
{
    public class MonNumericIdToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is MonNumericId numericId)
            {
                // Formatting uses the invariant culture, so the text does not change with the UI
                // culture.
                return numericId.Number.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                return Avalonia.AvaloniaProperty.UnsetValue;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is uint intValue)
            {
                return new MonNumericId(intValue);
            }
            else
            {
                return Avalonia.AvaloniaProperty.UnsetValue;
            }
        }
    }
}
