/*
 * Converts a MonRuntimeValueStatus into one of three brushes set on the converter, for showing
 * value quality. Conversion runs one way only.
 */
using System;
using Avalonia.Data.Converters;
using Avalonia.Media;
using Briretec.Mos.Core.DataSources;

namespace Briretec.Mos.Administrator.Converters {
    public class MonValueStatusToBrushConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // Anything that is not a MonRuntimeValueStatus, including null, is shown with the bad
            // brush.
            if (!(value is MonRuntimeValueStatus valueStatus)) {
                return BadBrush;
            }

            if (valueStatus.IsGood()) {
                return GoodBrush;
            }

            // Good is tested first, then uncertain. A status that is neither falls through to
            // BadBrush.
            if (valueStatus.IsUncertain()) {
                return UncertainBrush;
            }

            return valueStatus.IsBad() ? BadBrush : BadBrush;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotSupportedException();
        }

        /// <summary>
        /// No brushes are created here, so each is null unless set where the converter is declared.
        /// </summary>
        public SolidColorBrush GoodBrush { get; set; }
        public SolidColorBrush UncertainBrush { get; set; }
        public SolidColorBrush BadBrush { get; set; }
    }
}
