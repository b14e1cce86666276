// Stand-in for the maker's core library: index bookkeeping of ordered collections.
namespace Briretec.Mos.Core.ObjectModel.Collections
{
    /// <summary>
    /// The positions of one item in the collections that hold it, so a collection finds an item's
    /// index without scanning. Kept up to date by <see cref="MonSimpleIndexCollection{T}"/>.
    /// </summary>
    public interface IMonIndexInfo
    {
        /// <summary>
        /// Index of the item in <paramref name="collection"/>, or -1 when it is not there.
        /// </summary>
        int Get(object collection);

        /// <summary>
        /// Stores the item's index in <paramref name="collection"/>.
        /// </summary>
        void Set(object collection, int index);

        /// <summary>
        /// Forgets the item's index in <paramref name="collection"/>.
        /// </summary>
        void Remove(object collection);
    }
}
