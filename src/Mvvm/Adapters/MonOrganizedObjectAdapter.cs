/*
 * Abstract base for adapters that wrap one model object and expose its contents as nodes and leafs
 * through both the organized collection and node adapter interfaces. The constructor only stores
 * the model, and subclasses implement every query, create, copy, move and delete operation,
 * reading the model through the protected property.
 */
using System;
using System.Collections.Generic;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Administrator.Mvvm.Adapters
{
    public abstract class MonOrganizedObjectAdapter<TModel, TNodeModel, TLeafModel> :
        IMonOrganizedCollectionAdapter<TNodeModel, TLeafModel>, IMonOrganizedNodeAdapter<TNodeModel, TLeafModel>
    {
        protected MonOrganizedObjectAdapter(TModel model)
        {
            // Rejects a null model up front so subclasses can rely on Model being set; for a
            // value-type TModel this check never throws.
            if (model == null) throw new ArgumentNullException(nameof(model));
            Model = model;
        }

        protected TModel Model { get; }

        public abstract IEnumerable<TNodeModel> GetNodes();

        public abstract TNodeModel CreateNode(MonTextId id, object commandParameter);
        public abstract void DeleteNode(TNodeModel oldNode);
        public abstract IList<TNodeModel> CopyNodes(IList<MonTextId> newIds, IList<MonStrongPath> paths);
        public abstract bool MoveNode(TNodeModel sourceNode);

        public abstract IEnumerable<TLeafModel> GetLeafs();

        public abstract TLeafModel CreateLeaf(MonTextId newId);
        public abstract void DeleteLeafs(IList<TLeafModel> oldItems);
        /// <summary>
        /// The delete, copy and move overloads take either explicit items or an index and count
        /// range; the range forms of copy and move read from a source tracking object.
        /// </summary>
        public abstract void DeleteLeafs(int index, int count);
        public abstract IList<TLeafModel> CopyLeafs(IList<MonTextId> newIds, IList<MonStrongPath> paths);
        public abstract IList<TLeafModel> CopyLeafs(IMonTrackingObject source, IList<MonTextId> newIds, int index, int count);

        public abstract void MoveLeafs(IList<TLeafModel> items);
        public abstract void MoveLeafs(IMonTrackingObject source, int index, int count);

        public abstract bool ContainsId(MonTextId id);
    }
}
