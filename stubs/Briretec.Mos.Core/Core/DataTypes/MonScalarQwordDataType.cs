// Stand-in for the maker's core library: data types of tags, addresses and method arguments.
using System;

namespace Briretec.Mos.Core.DataTypes
{
    /// <summary>
    /// QWORD: 64-bit unsigned number.
    /// </summary>
    public sealed class MonScalarQwordDataType : MonNumericDataType
    {
        public override string Name => "QWORD";
        public override Type ElementClrType => typeof(ulong);
        public override int GetSingleSize() => 8;
    }
}
