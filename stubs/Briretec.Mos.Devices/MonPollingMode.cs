// Stand-in for the maker's device library: settings shared by device kinds.
namespace Briretec.Mos.Devices
{
    /// <summary>
    /// When a device polls its tags: always, or only while a client reads them.
    /// </summary>
    public enum MonPollingMode
    {
        Auto,
        OnDemand
    }
}
