using System;
using System.Globalization;
using Avalonia.Data;
using Avalonia.Data.Converters;

namespace Briretec.Mos.Administrator.Converters
{
    public sealed class MonEnumToObjectConverter : IValueConverter
    {
        public object TrueResult { get; set; } = true;
        public object FalseResult { get; set; } = false;

        /// <summary>
        /// TrueResult when the value equals the enum value given as the parameter, otherwise
        /// FalseResult.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Equals(value, parameter) ? TrueResult : FalseResult;
        }

        /// <summary>
        /// A checked radio button writes its parameter back; any other value leaves the source
        /// unchanged.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Equals(value, TrueResult) ? parameter : BindingOperations.DoNothing;
        }
    }
}
