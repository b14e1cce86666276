// Stand-in for the maker's device library: IEC 60870 settings.
namespace Briretec.Mos.Devices.IEC60870
{
    /// <summary>
    /// When the device sends a general interrogation: never, or after each (re)connect.
    /// </summary>
    public enum MonIEC60870Initialization
    {
        Disabled,
        ConnectReconnect
    }
}
