// Stand-in for the maker's device library: settings shared by device kinds.
namespace Briretec.Mos.Devices
{
    /// <summary>
    /// Network transport of an Ethernet device.
    /// </summary>
    public enum MonNetworkTransportType
    {
        TCPIP,
        UDP,
        RTUoverTCPIP
    }
}
