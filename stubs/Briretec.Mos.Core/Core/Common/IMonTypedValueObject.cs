// Stand-in for the maker's core library: objects that hold a value of a chosen data type.
using Briretec.Mos.Core.DataTypes;

namespace Briretec.Mos.Core.Common
{
    /// <summary>
    /// An object whose value has a data type chosen by the user (a tag, a method argument...).
    /// The property viewer shows DataType with a data type combo box.
    /// </summary>
    public interface IMonTypedValueObject
    {
        MonDataType DataType { get; set; }
    }
}
