// Stand-in for the maker's core library: object model interfaces.
namespace Briretec.Mos.Core.ObjectModel
{
    /// <summary>
    /// Access to the child collection of a node, keyed by the children's ids. Usually implemented
    /// explicitly by returning the node's <see cref="MonChildCollection{TId, T}"/>.
    /// </summary>
    public interface IMonHierarchicalNodeInternal<TId, T> : IMonHierarchicalNode<T>
        where TId : MonIdBase
        where T : IMonUniqueObject<TId>
    {
        MonChildCollection<TId, T> Collection { get; }
    }
}
