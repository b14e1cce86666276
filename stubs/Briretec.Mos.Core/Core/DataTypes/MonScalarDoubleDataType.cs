// Stand-in for the maker's core library: data types of tags, addresses and method arguments.
using System;

namespace Briretec.Mos.Core.DataTypes
{
    /// <summary>
    /// DOUBLE: 64-bit floating-point number.
    /// </summary>
    public sealed class MonScalarDoubleDataType : MonNumericDataType
    {
        public override string Name => "DOUBLE";
        public override Type ElementClrType => typeof(double);
        public override int GetSingleSize() => 8;
    }
}
