// Stand-in for the maker's core library: groups of expressions.
using System.Collections.Generic;
using Briretec.Mos.Core.GroupActions;
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Core.Scripts
{
    /// <summary>
    /// A node of the expression tree (the script manager or a group): sub-groups and expressions,
    /// unique by id across both. Every change is one undoable step.
    /// </summary>
    public interface IMonExpressionGroup : IMonTextIdObject, IMonHierarchicalNode<IMonExpressionGroup>, IMonHierarchicalNode<MonExpression>
    {
        IEnumerable<IMonExpressionGroup> Groups { get; }

        IEnumerable<MonExpression> Expressions { get; }

        /// <summary>True when a sub-group or an expression has the id.</summary>
        bool ContainsId(MonTextId id);

        IMonExpressionGroup CreateGroup(MonTextId id);

        void DeleteGroup(IMonExpressionGroup group);

        /// <summary>Adds copies of the groups at the paths (with their content), named by the new ids.</summary>
        IList<IMonExpressionGroup> CopyGroups(IList<MonTextId> newIds, IList<MonStrongPath> paths);

        /// <summary>Moves a group from its parent into this one; false when that is not possible.</summary>
        bool MoveGroup(IMonExpressionGroup group);

        MonExpression CreateExpression(MonTextId id);

        void DeleteExpressions(IList<MonExpression> items);

        void DeleteExpressions(int index, int count);

        IList<MonExpression> CopyExpressions(IList<MonTextId> newIds, IList<MonStrongPath> paths);

        IList<MonExpression> CopyExpressions(IMonTrackingObject source, IList<MonTextId> newIds, int index, int count);

        void MoveExpressions(IList<MonExpression> items);

        void MoveExpressions(IMonTrackingObject source, int index, int count);

        /// <summary>
        /// Reads expressions from CSV text (see <see cref="MonScriptManager.ExportCsv"/>) into this group.
        /// </summary>
        void ImportCsv(string text);

        /// <summary>
        /// Applies the chosen settings to every expression of this group and its sub-groups.
        /// </summary>
        void PerformAction(MonExpressionGroupActionSettings settings);
    }
}
