// Stand-in for the maker's core library: object model interfaces.
namespace Briretec.Mos.Core.ObjectModel
{
    /// <summary>
    /// A collection that can tell whether it holds an item with a given id (used to refuse
    /// duplicate names on rename).
    /// </summary>
    public interface IMonIdLookup
    {
        bool ContainsId(MonIdBase id);
    }
}
