// Stand-in for the maker's core library: data types of tags, addresses and method arguments.
using System;
using System.Globalization;
using System.Linq;

namespace Briretec.Mos.Core.DataTypes
{
    /// <summary>
    /// STRING: ASCII text; a strict conversion refuses characters outside ASCII.
    /// </summary>
    public sealed class MonAsciiStringDataType : MonDataType
    {
        public override string Name => "STRING";
        public override Type ElementClrType => typeof(string);
        public override int GetSingleSize() => 1;

        protected override object ConvertScalar(object value, bool isStrict)
        {
            string text = value is bool b ? (b ? "true" : "false") : Convert.ToString(value, CultureInfo.InvariantCulture);
            if (isStrict && text.Any(c => c > 127))
            {
                throw new InvalidCastException("The text holds characters outside ASCII.");
            }
            return text;
        }
    }
}
