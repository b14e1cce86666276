// Stand-in for the maker's core library: data types of tags, addresses and method arguments.
using System;
using System.Globalization;

namespace Briretec.Mos.Core.DataTypes
{
    /// <summary>
    /// DATETIME: a point in time, read from ISO 8601 text as UTC.
    /// </summary>
    public sealed class MonScalarDateTimeDataType : MonDataType
    {
        public override string Name => "DATETIME";
        public override Type ElementClrType => typeof(System.DateTime);
        public override int GetSingleSize() => 8;

        protected override object ConvertScalar(object value, bool isStrict)
        {
            if (value is System.DateTime d)
            {
                return d;
            }
            return System.DateTime.Parse(Convert.ToString(value, CultureInfo.InvariantCulture).Trim(), CultureInfo.InvariantCulture,
                DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
        }
    }
}
