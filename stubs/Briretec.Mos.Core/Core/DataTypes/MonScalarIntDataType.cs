// Stand-in for the maker's core library: data types of tags, addresses and method arguments.
using System;

namespace Briretec.Mos.Core.DataTypes
{
    /// <summary>
    /// INT: 16-bit signed number.
    /// </summary>
    public sealed class MonScalarIntDataType : MonNumericDataType
    {
        public override string Name => "INT";
        public override Type ElementClrType => typeof(short);
        public override int GetSingleSize() => 2;
    }
}
