// Stand-in for the maker's core library: data types of tags, addresses and method arguments.
using System;

namespace Briretec.Mos.Core.DataTypes
{
    /// <summary>
    /// BYTE: 8-bit unsigned number.
    /// </summary>
    public sealed class MonScalarByteDataType : MonNumericDataType
    {
        public override string Name => "BYTE";
        public override Type ElementClrType => typeof(byte);
        public override int GetSingleSize() => 1;
    }
}
