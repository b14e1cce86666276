// Stand-in for the maker's core library: triggers of expressions.
using System.Collections.Generic;
using Briretec.Mos.Core.Metadata;
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Core.Scripts
{
    /// <summary>
    /// Base of the triggers kept in <see cref="MonExpression.Triggers"/>.
    /// </summary>
    [MonObjectMetadata(typeof(MonExpressionTrigger), nameof(PropertiesMetadata), null)]
    public abstract class MonExpressionTrigger : MonTextIdObject, IMonExpressionTrigger
    {
        /// <summary>
        /// The id is edited in the trigger's property list.
        /// </summary>
        private static readonly IDictionary<string, MonObjectPropertyMetadata> PropertiesMetadata =
            new Dictionary<string, MonObjectPropertyMetadata> { [nameof(ID)] = new MonObjectPropertyMetadata(true, MonGuiEditorOptions.None) };

        protected MonExpressionTrigger(MonTextId id) : base(id)
        {
        }

        public override MonObjectType ObjectType => MonObjectType.Item;
    }
}
