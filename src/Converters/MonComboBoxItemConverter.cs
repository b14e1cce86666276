/*
 * Avalonia converter that wraps the bound value in a MonComboBoxItemViewModel for display and
 * unwraps it again when the selection changes.
 */
using System;
using System.Globalization;
using Avalonia.Data.Converters;
using Briretec.Mos.Administrator.Mvvm.Common;

namespace Briretec.Mos.Administrator.Converters
{
    public class MonComboBoxItemConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Each call builds a new wrapper instance around the value and passes null as the
            // first constructor argument.
            return new MonComboBoxItemViewModel(null, value);
        }

        /// <summary>
        /// Only a chosen entry is written back; a cleared selection writes nothing.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is MonComboBoxItemViewModel comboBoxItemViewModel))
            {
                return Avalonia.Data.BindingOperations.DoNothing;
            }

            return comboBoxItemViewModel.Value;
        }
    }
}
