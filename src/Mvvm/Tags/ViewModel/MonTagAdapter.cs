using System.Collections.Generic;
using Briretec.Mos.Administrator.Mvvm.Adapters;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Tags;

namespace Briretec.Mos.Administrator.Mvvm.Tags.ViewModel
{
    /// <summary>
    /// Exposes a tag group to the tree (its sub-groups) and to the list (its tags); every call
    /// forwards to the group, which records each change as one undoable step.
    /// </summary>
    public class MonTagAdapter : MonOrganizedObjectAdapter<IMonTagGroup, IMonTagGroup, MonTag>
    {
        public MonTagAdapter(IMonTagGroup model) : base(model)
        {
        }

        public override IEnumerable<IMonTagGroup> GetNodes() => Model.Groups;

        /// <summary>
        /// The command parameter is not used: a tag group has one kind of sub-group.
        /// </summary>
        public override IMonTagGroup CreateNode(MonTextId id, object commandParameter) => Model.CreateGroup(id);

        public override void DeleteNode(IMonTagGroup oldNode) => Model.DeleteGroup(oldNode);

        public override IList<IMonTagGroup> CopyNodes(IList<MonTextId> newIds, IList<MonStrongPath> paths) => Model.CopyGroups(newIds, paths);

        public override bool MoveNode(IMonTagGroup sourceNode) => Model.MoveGroup(sourceNode);

        public override IEnumerable<MonTag> GetLeafs() => Model.Tags;

        public override MonTag CreateLeaf(MonTextId newId) => Model.CreateTag(newId);

        public override void DeleteLeafs(IList<MonTag> oldItems) => Model.DeleteTags(oldItems);

        public override void DeleteLeafs(int index, int count) => Model.DeleteTags(index, count);

        public override IList<MonTag> CopyLeafs(IList<MonTextId> newIds, IList<MonStrongPath> paths) => Model.CopyTags(newIds, paths);

        public override IList<MonTag> CopyLeafs(IMonTrackingObject source, IList<MonTextId> newIds, int index, int count) =>
            Model.CopyTags(source, newIds, index, count);

        public override void MoveLeafs(IList<MonTag> items) => Model.MoveTags(items);

        public override void MoveLeafs(IMonTrackingObject source, int index, int count) => Model.MoveTags(source, index, count);

        public override bool ContainsId(MonTextId id) => Model.ContainsId(id);
    }
}
