// Stand-in for the maker's core library: data types of tags, addresses and method arguments.
using System;

namespace Briretec.Mos.Core.DataTypes
{
    /// <summary>
    /// DWORD: 32-bit unsigned number.
    /// </summary>
    public sealed class MonScalarDwordDataType : MonNumericDataType
    {
        public override string Name => "DWORD";
        public override Type ElementClrType => typeof(uint);
        public override int GetSingleSize() => 4;
    }
}
