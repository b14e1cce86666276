// Stand-in for the maker's core library: the child collections of an expression.
using System;
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Core.Scripts
{
    /// <summary>
    /// The triggers of an expression (<see cref="MonExpression.Collection"/>), unique by name, with
    /// a look-up of the expression's module links by the module's stamp id.
    /// </summary>
    public class MonExpressionTriggerCollection : MonChildCollection<MonTextId, IMonExpressionTrigger>
    {
        private readonly MonExpression _owner;

        public MonExpressionTriggerCollection(MonExpression owner, Action<IMonCollectionChangedArgs<IMonExpressionTrigger>> raiseChildItemsChanged)
            : base(owner, raiseChildItemsChanged)
        {
            _owner = owner;
        }

        /// <summary>
        /// The expression's link to the module with that stamp id, or null when it does not include it.
        /// </summary>
        public MonLinkedModule GetItemById(MonStampId moduleId) =>
            ((IMonHierarchicalNodeInternal<MonStampId, MonLinkedModule>)_owner).Collection.GetItemById(moduleId);
    }
}
