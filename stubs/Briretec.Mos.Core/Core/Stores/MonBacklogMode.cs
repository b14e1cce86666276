// Stand-in for the maker's store library: store settings.
namespace Briretec.Mos.Core.Stores
{
    /// <summary>
    /// What a store does with samples it could not write: drop them or keep a cyclic backlog.
    /// </summary>
    public enum MonBacklogMode
    {
        None,
        Cyclic
    }
}
