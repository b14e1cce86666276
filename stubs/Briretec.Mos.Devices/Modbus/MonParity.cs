// Stand-in for the maker's device library: serial line settings.
namespace Briretec.Mos.Devices.Modbus
{
    /// <summary>
    /// Parity bit of a serial line.
    /// </summary>
    public enum MonParity
    {
        None,
        Odd,
        Even,
        Mark,
        Space
    }
}
