// Stand-in for the maker's device library: IEC 60870-5 data addresses.
namespace Briretec.Mos.Devices.IEC60870.Addresses
{
    /// <summary>
    /// How a monitored value is obtained: sent by the station on its own, or requested (read command) by polling.
    /// </summary>
    public enum MonIEC60870ReadMode
    {
        Spontaneous,
        ByPolling
    }
}
