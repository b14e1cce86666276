// Stand-in for the maker's core library: data addresses of tags.
using Briretec.Mos.Core.Converters;
using Briretec.Mos.Core.DataTypes;

namespace Briretec.Mos.Core.DataAddress
{
    /// <summary>
    /// A data address as made by a device's ParseAddress or an address editor, before a tag holds
    /// it. ToString() and DisplayText give the text the device's parser reads back.
    /// </summary>
    public interface IMonDataAddressPrototype : IMonCommonDisplayTextPresenter
    {
        /// <summary>
        /// Data type of the value at the address.
        /// </summary>
        MonDataType DataType { get; set; }
    }
}
