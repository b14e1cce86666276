// Stand-in for the maker's core library: object model interfaces.
using System.Collections.Generic;

namespace Briretec.Mos.Core.ObjectModel
{
    /// <summary>
    /// Arguments of <see cref="IMonHierarchicalNode{T}.ChildItemsChanged"/>.
    /// </summary>
    public interface IMonCollectionChangedArgs<out T>
    {
        MonCollectionChangedMode Mode { get; }

        /// <summary>
        /// The added or removed items, in collection order; empty for Reset.
        /// </summary>
        IReadOnlyList<T> AffectedItems { get; }

        /// <summary>
        /// Collection index of the first affected item (after an add, before a removal); -1 for Reset.
        /// </summary>
        int Index { get; }
    }

    /// <summary>
    /// Plain implementation of <see cref="IMonCollectionChangedArgs{T}"/>.
    /// </summary>
    public class MonCollectionChangedArgs<T> : IMonCollectionChangedArgs<T>
    {
        public MonCollectionChangedArgs(MonCollectionChangedMode mode, IReadOnlyList<T> affectedItems, int index)
        {
            Mode = mode;
            AffectedItems = affectedItems ?? new T[0];
            Index = index;
        }

        public MonCollectionChangedMode Mode { get; }
        public IReadOnlyList<T> AffectedItems { get; }
        public int Index { get; }
    }
}
