// Stand-in for the maker's store library: connector addresses.
using Briretec.Mos.Core.DataAddress;

namespace Briretec.Mos.Stores.DataConnectors.Addresses
{
    /// <summary>
    /// Address of a tag linked to a connector requester.
    /// </summary>
    public interface IMonConnectorAddressPrototype : IMonDataAddressPrototype, IMonCommonConnectorAddress
    {
        /// <summary>Kind of the address (columnar, variable, JSONPath, XPath).</summary>
        MonConnectorAddressType AddressType { get; }
    }
}
