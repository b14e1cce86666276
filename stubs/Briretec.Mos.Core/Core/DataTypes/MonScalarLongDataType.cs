// Stand-in for the maker's core library: data types of tags, addresses and method arguments.
using System;

namespace Briretec.Mos.Core.DataTypes
{
    /// <summary>
    /// LONG: 64-bit signed number.
    /// </summary>
    public sealed class MonScalarLongDataType : MonNumericDataType
    {
        public override string Name => "LONG";
        public override Type ElementClrType => typeof(long);
        public override int GetSingleSize() => 8;
    }
}
