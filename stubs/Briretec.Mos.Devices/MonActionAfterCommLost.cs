// Stand-in for the maker's device library: settings shared by device kinds.
namespace Briretec.Mos.Devices
{
    /// <summary>
    /// What a device does with its tags' values when the communication is lost.
    /// </summary>
    public enum MonActionAfterCommLost
    {
        ResetToDefault,
        KeepLastValue
    }
}
