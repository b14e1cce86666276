using System.Collections.Generic;
using Briretec.Mos.Administrator.Mvvm.Adapters;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Scripts;

namespace Briretec.Mos.Administrator.Mvvm.Scripts.Model
{
    /// <summary>
    /// Adapts an expression group (or the script manager) to the tree and the collection: sub-groups
    /// are the nodes, expressions the leaves; every call goes straight to the model.
    /// </summary>
    public class MonExpressionAdapter : MonOrganizedObjectAdapter<IMonExpressionGroup, IMonExpressionGroup, MonExpression>
    {
        public MonExpressionAdapter(IMonExpressionGroup model) : base(model)
        {
        }

        public override IEnumerable<IMonExpressionGroup> GetNodes() => Model.Groups;

        /// <summary>
        /// A group holds only one kind of node, so the command parameter is not used.
        /// </summary>
        public override IMonExpressionGroup CreateNode(MonTextId id, object commandParameter) => Model.CreateGroup(id);

        public override void DeleteNode(IMonExpressionGroup oldNode) => Model.DeleteGroup(oldNode);

        public override IList<IMonExpressionGroup> CopyNodes(IList<MonTextId> newIds, IList<MonStrongPath> paths) => Model.CopyGroups(newIds, paths);

        public override bool MoveNode(IMonExpressionGroup sourceNode) => Model.MoveGroup(sourceNode);

        public override IEnumerable<MonExpression> GetLeafs() => Model.Expressions;

        public override MonExpression CreateLeaf(MonTextId newId) => Model.CreateExpression(newId);

        public override void DeleteLeafs(IList<MonExpression> oldItems) => Model.DeleteExpressions(oldItems);

        public override void DeleteLeafs(int index, int count) => Model.DeleteExpressions(index, count);

        public override IList<MonExpression> CopyLeafs(IList<MonTextId> newIds, IList<MonStrongPath> paths) => Model.CopyExpressions(newIds, paths);

        public override IList<MonExpression> CopyLeafs(IMonTrackingObject source, IList<MonTextId> newIds, int index, int count) =>
            Model.CopyExpressions(source, newIds, index, count);

        public override void MoveLeafs(IList<MonExpression> items) => Model.MoveExpressions(items);

        public override void MoveLeafs(IMonTrackingObject source, int index, int count) => Model.MoveExpressions(source, index, count);

        /// <summary>
        /// Groups and expressions share one id space, so the id is checked against both.
        /// </summary>
        public override bool ContainsId(MonTextId id) => Model.ContainsId(id);
    }
}
