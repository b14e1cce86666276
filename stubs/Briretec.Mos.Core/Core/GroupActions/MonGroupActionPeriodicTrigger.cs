// Stand-in for the maker's core library: triggers given by an expression group action.
using System.ComponentModel;
using Briretec.Mos.Core.Metadata;
using Briretec.Mos.Core.ObjectModel.Attributes;
using Briretec.Mos.Core.Scripts;

namespace Briretec.Mos.Core.GroupActions
{
    /// <summary>
    /// Gives each expression a <see cref="MonPeriodicTrigger"/>.
    /// </summary>
    public class MonGroupActionPeriodicTrigger : MonGroupActionExpressionTrigger
    {
        private int _period = MonPeriodicTrigger.DEFAULT_PERIOD;

        /// <summary>
        /// Milliseconds between two runs.
        /// </summary>
        [DisplayName("Period, ms")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        public int Period
        {
            get => _period;
            set => SetProperty(ref _period, value);
        }

        public override bool AddTo(MonExpression expression)
        {
            RemoveSameNamed(expression);
            expression.AddPeriodicTrigger(ID, Period);
            return true;
        }
    }
}
