// Stand-in for the maker's device library: settings shared by device kinds.
namespace Briretec.Mos.Devices
{
    /// <summary>
    /// How a device writes several tag values: each on its own or together.
    /// </summary>
    public enum MonWriteMode
    {
        OneByOne,
        Batch
    }
}
