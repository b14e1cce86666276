// Stand-in for the maker's core library: data types of tags, addresses and method arguments.
using System;

namespace Briretec.Mos.Core.DataTypes
{
    /// <summary>
    /// WORD: 16-bit unsigned number.
    /// </summary>
    public sealed class MonScalarWordDataType : MonNumericDataType
    {
        public override string Name => "WORD";
        public override Type ElementClrType => typeof(ushort);
        public override int GetSingleSize() => 2;
    }
}
