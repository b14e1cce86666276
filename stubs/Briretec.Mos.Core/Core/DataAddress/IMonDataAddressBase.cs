// Stand-in for the maker's core library: data addresses of tags.
using Briretec.Mos.Core.Converters;
using Briretec.Mos.Core.DataTypes;
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Core.DataAddress
{
    /// <summary>
    /// The data address a tag holds (replaced as a whole through MonTag.SetDataAddress).
    /// </summary>
    public interface IMonDataAddressBase : IMonCommonDisplayTextPresenter
    {
        MonDataType DataType { get; }

        /// <summary>
        /// A detached copy to edit (an <see cref="IMonDataAddressPrototype"/> of the address's own kind).
        /// </summary>
        object GetPrototype(MonPrototypeSettings settings);
    }
}
