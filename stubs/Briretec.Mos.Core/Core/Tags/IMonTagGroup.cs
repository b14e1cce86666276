// Stand-in for the maker's core library: groups of tags.
using System.Collections.Generic;
using Briretec.Mos.Core.GroupActions;
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Core.Tags
{
    /// <summary>
    /// A node of the tag tree (the tag manager or a tag group): sub-groups and tags, whose ids are
    /// unique together. Every change is one undoable step.
    /// </summary>
    public interface IMonTagGroup : IMonTextIdObject, IMonHierarchicalNode<IMonTagGroup>, IMonHierarchicalNode<MonTag>
    {
        IEnumerable<IMonTagGroup> Groups { get; }

        IEnumerable<MonTag> Tags { get; }

        /// <summary>
        /// True when a sub-group or a tag has the id.
        /// </summary>
        bool ContainsId(MonTextId id);

        IMonTagGroup CreateGroup(MonTextId id);

        void DeleteGroup(IMonTagGroup group);

        /// <summary>
        /// Adds copies of the groups at <paramref name="paths"/> under the new ids.
        /// </summary>
        IList<IMonTagGroup> CopyGroups(IList<MonTextId> newIds, IList<MonStrongPath> paths);

        /// <summary>
        /// Moves a group here; false when it would go below itself or its id is taken here.
        /// </summary>
        bool MoveGroup(IMonTagGroup group);

        MonTag CreateTag(MonTextId id);

        void DeleteTags(IList<MonTag> tags);

        void DeleteTags(int index, int count);

        IList<MonTag> CopyTags(IList<MonTextId> newIds, IList<MonStrongPath> paths);

        /// <summary>
        /// Adds copies of <paramref name="count"/> tags of another group from <paramref name="index"/>.
        /// </summary>
        IList<MonTag> CopyTags(IMonTrackingObject source, IList<MonTextId> newIds, int index, int count);

        void MoveTags(IList<MonTag> tags);

        void MoveTags(IMonTrackingObject source, int index, int count);

        /// <summary>
        /// Reads tags from CSV text (see <see cref="CsvAction.MonCsvTag"/>) into this group; existing
        /// tags of the same path are updated. Throws with the row number on the first bad row,
        /// before anything is changed.
        /// </summary>
        void ImportCsv(string text);

        /// <summary>
        /// Applies the chosen modifications to every tag of the group and its sub-groups.
        /// </summary>
        void PerformAction(MonTagGroupActionSettings settings);
    }
}
