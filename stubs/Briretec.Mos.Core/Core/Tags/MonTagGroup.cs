// Stand-in for the maker's core library: groups of tags.
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Core.Tags
{
    /// <summary>
    /// A named folder of tags and tag groups.
    /// </summary>
    [System.ComponentModel.DisplayName("Group")]
    public sealed class MonTagGroup : MonTagGroupBase
    {
        public MonTagGroup(MonTextId id) : base(id)
        {
        }

        public override MonObjectType ObjectType => MonObjectType.TagGroup;
    }
}
