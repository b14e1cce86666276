// Stand-in for the maker's device library: SNMP devices.
using Briretec.Mos.Core.Devices;

namespace Briretec.Mos.Devices.Snmp
{
    /// <summary>
    /// An SNMP agent; its tags use OID addresses.
    /// </summary>
    public interface IMonCommonSnmpDevice : IMonPrimaryDevice
    {
    }
}
