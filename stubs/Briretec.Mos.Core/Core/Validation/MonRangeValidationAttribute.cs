// Stand-in for the maker's core library: validation of a numeric range.
using System;
using System.Globalization;

namespace Briretec.Mos.Core.Validation
{
    /// <summary>
    /// Refuses numbers outside [<see cref="Minimum"/>, <see cref="Maximum"/>]. Null passes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class MonRangeValidationAttribute : MonValidationAttribute
    {
        public MonRangeValidationAttribute(double minimum, double maximum)
        {
            Minimum = minimum;
            Maximum = maximum;
        }

        /// <summary>Smallest allowed value.</summary>
        public double Minimum { get; }

        /// <summary>Largest allowed value.</summary>
        public double Maximum { get; }

        /// <inheritdoc />
        public override string GetError(object value, string fieldName)
        {
            if (value == null)
                return null;
            double number;
            try
            {
                number = Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
            {
                return $"{fieldName} must be a number.";
            }
            return number < Minimum || number > Maximum
                ? string.Format(CultureInfo.InvariantCulture, "{0} must be between {1} and {2}.", fieldName, Minimum, Maximum)
                : null;
        }
    }
}
