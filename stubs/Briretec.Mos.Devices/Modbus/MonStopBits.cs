// Stand-in for the maker's device library: serial line settings.
namespace Briretec.Mos.Devices.Modbus
{
    /// <summary>
    /// Stop bits of a serial line.
    /// </summary>
    public enum MonStopBits
    {
        One,
        One5,
        Two
    }
}
