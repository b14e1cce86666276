// Stand-in for the maker's core library: value converters of tags and time series.
using System;
using System.Globalization;
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Core.Converters.BooleanInversion
{
    /// <summary>
    /// Inverts a boolean (numbers count as true when not 0). Text "Not".
    /// </summary>
    public sealed class MonLogicalNotValueConverterPrototype : MonValueConverterBase
    {
        public MonLogicalNotValueConverterPrototype(MonPrototypeSettings settings) : base(settings)
        {
        }

        public override string DisplayText => "Not";

        protected override object ConvertScalar(object rawValue) => !ToBoolean(rawValue);

        protected override object ConvertBackScalar(object value) => !ToBoolean(value);

        private static bool ToBoolean(object value) => value is string s
            ? (bool.TryParse(s.Trim(), out bool b) ? b : double.Parse(s, CultureInfo.InvariantCulture) != 0)
            : System.Convert.ToBoolean(value, CultureInfo.InvariantCulture);
    }
}
