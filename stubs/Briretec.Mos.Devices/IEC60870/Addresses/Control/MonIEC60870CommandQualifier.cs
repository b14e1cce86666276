// Stand-in for the maker's device library: IEC 60870-5 data addresses.
namespace Briretec.Mos.Devices.IEC60870.Addresses.Control
{
    /// <summary>
    /// Qualifier of a command (QU): how the station drives the output.
    /// </summary>
    public enum MonIEC60870CommandQualifier
    {
        None,
        Short,
        Long,
        Persistent
    }
}
