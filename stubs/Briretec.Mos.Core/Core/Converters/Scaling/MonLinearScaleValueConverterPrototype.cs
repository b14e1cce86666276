// Stand-in for the maker's core library: value converters of tags and time series.
using System;
using System.Globalization;
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Core.Converters.Scaling
{
    /// <summary>
    /// Maps the raw range [RawLow, RawHight] linearly onto [ScaledLow, ScaledHight] (values outside
    /// the range are extrapolated). Text "LinearScale(rawLow, rawHigh, scaledLow, scaledHigh)".
    /// </summary>
    public sealed class MonLinearScaleValueConverterPrototype : MonValueConverterBase
    {
        private double _rawLow;
        private double _rawHight = 100;
        private double _scaledLow;
        private double _scaledHight = 100;

        public MonLinearScaleValueConverterPrototype(MonPrototypeSettings settings) : base(settings)
        {
        }

        public double RawLow
        {
            get => _rawLow;
            set => SetTextProperty(ref _rawLow, Check(value), nameof(RawLow));
        }

        public double RawHight
        {
            get => _rawHight;
            set => SetTextProperty(ref _rawHight, Check(value), nameof(RawHight));
        }

        public double ScaledLow
        {
            get => _scaledLow;
            set => SetTextProperty(ref _scaledLow, Check(value), nameof(ScaledLow));
        }

        public double ScaledHight
        {
            get => _scaledHight;
            set => SetTextProperty(ref _scaledHight, Check(value), nameof(ScaledHight));
        }

        public override string DisplayText => string.Format(CultureInfo.InvariantCulture,
            "LinearScale({0}, {1}, {2}, {3})", RawLow, RawHight, ScaledLow, ScaledHight);

        protected override object ConvertScalar(object rawValue)
        {
            CheckRanges();
            return (ToDouble(rawValue) - RawLow) * (ScaledHight - ScaledLow) / (RawHight - RawLow) + ScaledLow;
        }

        protected override object ConvertBackScalar(object value)
        {
            CheckRanges();
            return (ToDouble(value) - ScaledLow) * (RawHight - RawLow) / (ScaledHight - ScaledLow) + RawLow;
        }

        private double Check(double value)
        {
            if (ValidationEnabled && (double.IsNaN(value) || double.IsInfinity(value)))
            {
                throw new ArgumentException("The value must be a finite number.");
            }
            return value;
        }

        private void CheckRanges()
        {
            if (RawHight == RawLow || ScaledHight == ScaledLow)
            {
                throw new InvalidOperationException("The low and high ends of a range must differ.");
            }
        }
    }
}
