// Stand-in for the maker's core library: access to the recorded history of a value.
namespace Briretec.Mos.Core.Common.History
{
    /// <summary>
    /// Whether clients may read the recorded history of a value.
    /// </summary>
    public enum MonHistoryAccessRights
    {
        None = 0,
        Read = 1
    }
}
