// Stand-in for the maker's core library: life-cycle states of tracked objects.
namespace Briretec.Mos.Core.Transactions
{
    /// <summary>
    /// Life-cycle state of a tracked object. The base classes of the object model use New (made,
    /// not attached), Loaded (attached while loading), Created (attached by an edit, undo or redo),
    /// Changing/Modified (around a property change), Deleting/Deleted (around a removal) and Cloned
    /// (a fresh copy). The other states are kept for callers that listen for them.
    /// </summary>
    public enum MonObjectState
    {
        New,
        Loaded,
        Created,
        Changing,
        Modified,
        Deleting,
        Deleted,
        Cloned,
        Pending,
        Sealed,
        Released,
        LoadFailed
    }
}
