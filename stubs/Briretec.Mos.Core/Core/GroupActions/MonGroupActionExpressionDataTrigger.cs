// Stand-in for the maker's core library: triggers given by an expression group action.
using System.ComponentModel;
using Briretec.Mos.Core.Metadata;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.ObjectModel.Attributes;
using Briretec.Mos.Core.Scripts;
using Briretec.Mos.Core.Tags;

namespace Briretec.Mos.Core.GroupActions
{
    /// <summary>
    /// Gives each expression a <see cref="MonDataTrigger"/> on the tag at <see cref="Source"/>.
    /// </summary>
    public class MonGroupActionExpressionDataTrigger : MonGroupActionExpressionTrigger
    {
        private MonWeakPath _source;

        /// <summary>
        /// Path of the tag whose changes run the expressions.
        /// </summary>
        [DisplayName("Source")]
        [MonPropertyMetadata(MonGuiEditorOptions.CustomEditor)]
        public MonWeakPath Source
        {
            get => _source;
            set => SetProperty(ref _source, value);
        }

        public override bool AddTo(MonExpression expression)
        {
            var tag = Source?.FindSimilarObject<MonTag>(expression.Context);
            if (tag == null) return false;
            RemoveSameNamed(expression);
            expression.AddDataTrigger(ID, tag);
            return true;
        }
    }
}
