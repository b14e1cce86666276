// Stand-in for the maker's core library: data types of tags, addresses and method arguments.
using System;

namespace Briretec.Mos.Core.DataTypes
{
    /// <summary>
    /// An array of a scalar type, named "&lt;element&gt;[]".
    /// </summary>
    public sealed class MonArrayDataType : MonDataType
    {
        public MonArrayDataType(MonDataType elementType)
        {
            ElementType = elementType ?? throw new ArgumentNullException(nameof(elementType));
        }

        public MonDataType ElementType { get; }
        public override string Name => ElementType.Name + "[]";
        public override Type ElementClrType => ElementType.ElementClrType;
        public override bool IsArray => true;
        public override bool IsNumberOrNumericArray => ElementType.IsNumberOrNumericArray;
        public override int GetSingleSize() => ElementType.GetSingleSize();

        /// <summary>
        /// Converts every element of an array to the element type; returns a typed array.
        /// </summary>
        public override object ConvertValueFrom(object value, bool isStrict)
        {
            if (value is not Array source)
            {
                throw new InvalidCastException($"{Name} needs an array value.");
            }
            Array result = Array.CreateInstance(ElementClrType, source.Length);
            for (int i = 0; i < source.Length; i++)
            {
                result.SetValue(ElementType.ConvertValueFrom(source.GetValue(i), isStrict), i);
            }
            return result;
        }

        protected override object ConvertScalar(object value, bool isStrict)
        {
            throw new InvalidCastException($"{Name} needs an array value.");
        }
    }
}
