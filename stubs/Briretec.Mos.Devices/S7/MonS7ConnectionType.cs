// Stand-in for the maker's device library: S7 settings.
namespace Briretec.Mos.Devices.S7
{
    /// <summary>
    /// Kind of connection resource an S7 controller is addressed with.
    /// </summary>
    public enum MonS7ConnectionType
    {
        PG,
        OP,
        PC
    }
}
