// Stand-in for the maker's core library: data types of tags, addresses and method arguments.
using System;

namespace Briretec.Mos.Core.DataTypes
{
    /// <summary>
    /// DINT: 32-bit signed number.
    /// </summary>
    public sealed class MonScalarDintDataType : MonNumericDataType
    {
        public override string Name => "DINT";
        public override Type ElementClrType => typeof(int);
        public override int GetSingleSize() => 4;
    }
}
