// Stand-in for the maker's core library: groups of expressions.
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Core.Scripts
{
    /// <summary>
    /// A named group of expressions and sub-groups.
    /// </summary>
    public class MonExpressionGroup : MonExpressionGroupBase
    {
        public MonExpressionGroup(MonTextId id) : base(id)
        {
        }

        public override MonObjectType ObjectType => MonObjectType.ExpressionGroup;
    }
}
