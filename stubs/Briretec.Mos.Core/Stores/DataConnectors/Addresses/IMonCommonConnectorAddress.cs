// Stand-in for the maker's store library: connector addresses.
using Briretec.Mos.Core.DataTypes;

namespace Briretec.Mos.Stores.DataConnectors.Addresses
{
    /// <summary>
    /// The settings every connector address has: the data type of the value and the role of the
    /// value (plain value, timestamp or tag name).
    /// </summary>
    public interface IMonCommonConnectorAddress
    {
        MonDataType DataType { get; set; }

        MonConnectorAddressQualifier Qualifier { get; set; }
    }
}
