using System.Collections.Generic;
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Administrator.Mvvm.Adapters
{
    /// <summary>
    /// Leaf side of an organized model: the leaves of one node, shown as a list.
    /// </summary>
    public interface IMonOrganizedCollectionAdapter<out TNodeModel, TLeafModel>
    {
        IEnumerable<TLeafModel> GetLeafs();

        TLeafModel CreateLeaf(MonTextId newId);

        void DeleteLeafs(IList<TLeafModel> oldItems);

        void DeleteLeafs(int index, int count);

        IList<TLeafModel> CopyLeafs(IList<MonTextId> newIds, IList<MonStrongPath> paths);

        IList<TLeafModel> CopyLeafs(IMonTrackingObject source, IList<MonTextId> newIds, int index, int count);

        void MoveLeafs(IList<TLeafModel> items);

        void MoveLeafs(IMonTrackingObject source, int index, int count);

        bool ContainsId(MonTextId id);
    }
}
