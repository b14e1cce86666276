// Stand-in for the maker's core library: value converters of tags and time series.
using System;
using System.Globalization;
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Core.Converters.Divider
{
    /// <summary>
    /// Divides the raw number by <see cref="Divider"/> (client value = raw / Divider). Text "Divide(10)".
    /// </summary>
    public sealed class MonDivideValueConverterPrototype : MonValueConverterBase
    {
        private double _divider = 1;

        public MonDivideValueConverterPrototype(MonPrototypeSettings settings) : base(settings)
        {
        }

        /// <summary>
        /// The divisor; never 0 when validating.
        /// </summary>
        public double Divider
        {
            get => _divider;
            set
            {
                if (ValidationEnabled && (value == 0 || double.IsNaN(value) || double.IsInfinity(value)))
                {
                    throw new ArgumentException("The divider must be a finite number other than 0.");
                }
                SetTextProperty(ref _divider, value, nameof(Divider));
            }
        }

        public override string DisplayText => string.Format(CultureInfo.InvariantCulture, "Divide({0})", Divider);

        protected override object ConvertScalar(object rawValue) => ToDouble(rawValue) / Divider;

        protected override object ConvertBackScalar(object value) => ToDouble(value) * Divider;
    }
}
