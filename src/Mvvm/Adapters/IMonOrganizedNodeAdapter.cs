using System.Collections.Generic;
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Administrator.Mvvm.Adapters
{
    /// <summary>
    /// Node side of an organized model: the child nodes of a tree node and its leaves.
    /// </summary>
    public interface IMonOrganizedNodeAdapter<TNodeModel, out TLeafModel>
    {
        IEnumerable<TNodeModel> GetNodes();

        TNodeModel CreateNode(MonTextId id, object commandParameter);

        void DeleteNode(TNodeModel oldNode);

        IList<TNodeModel> CopyNodes(IList<MonTextId> newIds, IList<MonStrongPath> paths);

        bool MoveNode(TNodeModel sourceNode);

        IEnumerable<TLeafModel> GetLeafs();

        bool ContainsId(MonTextId id);
    }
}
