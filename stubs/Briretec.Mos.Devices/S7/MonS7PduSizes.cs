// Stand-in for the maker's device library: S7 settings.
namespace Briretec.Mos.Devices.S7
{
    /// <summary>
    /// Requested PDU size of an S7 connection.
    /// </summary>
    public enum MonS7PduSizes
    {
        PduSize240 = 240,
        PduSize480 = 480,
        PduSize960 = 960
    }
}
