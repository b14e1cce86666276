// Stand-in for the maker's device library: IEC 60870 settings.
namespace Briretec.Mos.Devices.IEC60870
{
    /// <summary>
    /// Whether the general interrogation is also repeated periodically.
    /// </summary>
    public enum MonIEC60870Schedule
    {
        Disabled,
        Periodically
    }
}
