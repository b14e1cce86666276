// Stand-in for the maker's device library: SNMP data addresses.
using Briretec.Mos.Core.DataAddress;

namespace Briretec.Mos.Devices.Snmp.Addresses
{
    /// <summary>
    /// An SNMP address: the object identifier requested.
    /// </summary>
    public interface IMonCommonSnmpRequestDataAddress : IMonDataAddressPrototype
    {
        /// <summary>Object identifier as its numbers (1.3.6.1... = {1, 3, 6, 1, ...}).</summary>
        uint[] Oid { get; set; }
    }
}
