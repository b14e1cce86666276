// Stand-in for the maker's core library: data types of tags, addresses and method arguments.
using System;
using System.Globalization;

namespace Briretec.Mos.Core.DataTypes
{
    /// <summary>
    /// BOOL: true/false; also reads 1/0 (any non-zero number when not strict).
    /// </summary>
    public sealed class MonScalarBooleanDataType : MonBooleanDataType
    {
        public override string Name => "BOOL";
        public override Type ElementClrType => typeof(bool);
        public override int GetSingleSize() => 1;

        protected override object ConvertScalar(object value, bool isStrict)
        {
            if (value is bool b)
            {
                return b;
            }
            if (value is string s)
            {
                s = s.Trim();
                if (bool.TryParse(s, out b))
                {
                    return b;
                }
                value = decimal.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
            }
            decimal m = Convert.ToDecimal(value, CultureInfo.InvariantCulture);
            if (isStrict && m != 0 && m != 1)
            {
                throw new InvalidCastException($"{value} is not a BOOL value.");
            }
            return m != 0;
        }
    }
}
