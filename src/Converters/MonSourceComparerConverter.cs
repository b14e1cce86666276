/*
 * Avalonia converter that compares the bound value with SecondOperand and returns one of three
 * configured results. Each result defaults to BindingOperations.DoNothing, so an outcome with no
 * result set leaves the target unchanged. ConvertBack always throws.
 */
using System;
using System.Globalization;
using Avalonia.Data;
using Avalonia.Data.Converters;

namespace Briretec.Mos.Administrator.Converters
{
    public class MonSourceComparerConverter : IValueConverter
    {
        public IComparable SecondOperand { get; set; }

        public object GreaterThanResult { get; set; } = BindingOperations.DoNothing;
        public object LessThanResult { get; set; } = BindingOperations.DoNothing;
        public object EqualResult { get; set; } = BindingOperations.DoNothing;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not IComparable, or a null SecondOperand, throws
            // NotSupportedException.
            if (!(value is IComparable firstOperand))
            {
                throw new NotSupportedException();
            }

            IComparable secondOperand = SecondOperand;
            if (secondOperand == null)
            {
                throw new NotSupportedException();
            }

            // CompareTo on built-in types such as int throws ArgumentException for an operand of
            // another type, for example int 5 against long 5.
            int result = firstOperand.CompareTo(secondOperand);
            if (result > 0)
            {
                return GreaterThanResult;
            }

            // At this point the result can only be zero.
            if (result >= 0)
            {
                return EqualResult;
            }

            return LessThanResult;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
