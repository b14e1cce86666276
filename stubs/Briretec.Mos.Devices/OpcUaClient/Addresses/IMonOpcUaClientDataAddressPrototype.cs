// Stand-in for the maker's device library: OPC UA client data addresses.
using Briretec.Mos.Core.DataAddress;

namespace Briretec.Mos.Devices.OpcUaClient.Addresses
{
    /// <summary>
    /// The node id of an OPC UA variable (namespace index and an identifier of one of four kinds).
    /// </summary>
    public interface IMonOpcUaClientDataAddressPrototype : IMonDataAddressPrototype
    {
        ushort NamespaceIndex { get; set; }
    }
}
