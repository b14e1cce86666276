// Stand-in for the maker's device library: SNMP settings.
namespace Briretec.Mos.Devices.Snmp
{
    /// <summary>
    /// SNMP protocol version of requests.
    /// </summary>
    public enum MonSnmpVersion
    {
        V1,
        V2
    }
}
