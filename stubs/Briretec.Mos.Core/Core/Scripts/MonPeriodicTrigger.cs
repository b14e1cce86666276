// Stand-in for the maker's core library: triggers of expressions.
using System.ComponentModel;
using Briretec.Mos.Core.Metadata;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.ObjectModel.Attributes;
using Briretec.Mos.Core.Validation;

namespace Briretec.Mos.Core.Scripts
{
    /// <summary>
    /// Runs the expression every <see cref="Period"/> milliseconds.
    /// </summary>
    public class MonPeriodicTrigger : MonExpressionTrigger
    {
        /// <summary>Period of a new trigger, in milliseconds.</summary>
        public const int DEFAULT_PERIOD = 1000;

        private int _period = DEFAULT_PERIOD;

        public MonPeriodicTrigger(MonTextId id) : base(id)
        {
        }

        /// <summary>
        /// Milliseconds between two runs.
        /// </summary>
        [DisplayName("Period, ms")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        [MonRangeValidation(1, int.MaxValue)]
        public int Period
        {
            get => _period;
            set
            {
                Infrastructure.Validation.MonPropertyValidation.Validate(this, nameof(Period), value);
                SetProperty(ref _period, value);
            }
        }
    }
}
