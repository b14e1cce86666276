// Stand-in for the maker's core library: data types of tags, addresses and method arguments.
using System;

namespace Briretec.Mos.Core.DataTypes
{
    /// <summary>
    /// FLOAT: 32-bit floating-point number.
    /// </summary>
    public sealed class MonScalarFloatDataType : MonNumericDataType
    {
        public override string Name => "FLOAT";
        public override Type ElementClrType => typeof(float);
        public override int GetSingleSize() => 4;
    }
}
