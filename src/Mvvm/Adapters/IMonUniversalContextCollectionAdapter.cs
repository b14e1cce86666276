/*
 * Declares what a collection view needs from a model of named items: listing, creating, deleting
 * and copying, with deletion and copying offered both by item or path and by an index and count.
 */
using System.Collections.Generic;
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Administrator.Mvvm.Adapters
{
    /// <summary>
    /// The named items of a context model, listed, created, copied and deleted.
    /// </summary>
    public interface IMonUniversalContextCollectionAdapter<TItemModel>
    {
        IEnumerable<TItemModel> GetItems();

        TItemModel CreateItem(MonTextId newId, object parameter);

        void DeleteItems(IList<TItemModel> oldItems);

        void DeleteSpan(int index, int count);

        /// <summary>
        /// Copies take their ids from newIds; this overload names its sources by path, the next by
        /// index and count.
        /// </summary>
        IList<TItemModel> CopyItems(MonTextId[] newIds, MonStrongPath[] paths);

        IList<TItemModel> CopyItems(MonTextId[] newIds, int index, int count);

        bool ContainsId(MonTextId id);

        string GetNameTemplate();
    }
}
