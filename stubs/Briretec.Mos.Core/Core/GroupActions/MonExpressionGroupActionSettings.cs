// Stand-in for the maker's core library: settings of group actions.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Briretec.Mos.Core.Metadata;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.ObjectModel.Attributes;
using Briretec.Mos.Core.Scripts;
using Briretec.Mos.Core.Validation;

namespace Briretec.Mos.Core.GroupActions
{
    /// <summary>
    /// Changes applied to every expression of an expression group (<see cref="Apply"/>): data
    /// type, execution queue size, triggers, included modules and permissions.
    /// </summary>
    [MonObjectMetadata(typeof(MonExpressionGroupActionSettings), nameof(PropertiesMetadata), null)]
    public class MonExpressionGroupActionSettings : MonTypedValueObjectGroupActionSettings
    {
        /// <summary>
        /// Expressions have no strict conversion: those inherited settings are not shown.
        /// </summary>
        private static readonly IDictionary<string, MonObjectPropertyMetadata> PropertiesMetadata =
            new Dictionary<string, MonObjectPropertyMetadata>
            {
                [nameof(ModifyIsStrict)] = new MonObjectPropertyMetadata(false, MonGuiEditorOptions.None),
                [nameof(IsStrict)] = new MonObjectPropertyMetadata(false, MonGuiEditorOptions.None),
            };

        private bool _modifyExecutionQueueSize;
        private int _executionQueueSize = MonExpression.DEFAULT_EXECUTION_QUEUE_SIZE;
        private bool _modifyTriggers;
        private bool _clearTriggers;
        private IMonGroupActionExpressionTrigger[] _triggers = Array.Empty<IMonGroupActionExpressionTrigger>();
        private bool _modifyModules;
        private bool _clearModules;
        private MonTextId[] _moduleIds;

        [Category("General")]
        [DisplayName("Modify execution queue size")]
        [MonPropertyMetadata(MonGuiEditorOptions.CheckBox, Order = 11)]
        public bool ModifyExecutionQueueSize
        {
            get => _modifyExecutionQueueSize;
            set => SetProperty(ref _modifyExecutionQueueSize, value);
        }

        [Category("General")]
        [DisplayName("Execution Queue Size")]
        [MonPropertyMetadata(MonGuiEditorOptions.None, Order = 12)]
        [MonRangeValidation(1, 1000)]
        public int ExecutionQueueSize
        {
            get => _executionQueueSize;
            set
            {
                Infrastructure.Validation.MonPropertyValidation.Validate(this, nameof(ExecutionQueueSize), value);
                SetProperty(ref _executionQueueSize, value);
            }
        }

        [Category("Triggers")]
        [DisplayName("Modify triggers")]
        [MonPropertyMetadata(MonGuiEditorOptions.CheckBox, Order = 1)]
        public bool ModifyTriggers
        {
            get => _modifyTriggers;
            set => SetProperty(ref _modifyTriggers, value);
        }

        /// <summary>
        /// Deletes all present triggers of each expression before the new ones are added.
        /// </summary>
        [Category("Triggers")]
        [DisplayName("Delete present triggers first")]
        [MonPropertyMetadata(MonGuiEditorOptions.CheckBox, Order = 2)]
        public bool ClearTriggers
        {
            get => _clearTriggers;
            set => SetProperty(ref _clearTriggers, value);
        }

        /// <summary>
        /// Triggers added to each expression (one of the same name is replaced); empty when new, null for none.
        /// </summary>
        [Category("Triggers")]
        [MonPropertyMetadata(MonGuiEditorOptions.CustomEditor, Order = 3)]
        public IMonGroupActionExpressionTrigger[] Triggers
        {
            get => _triggers;
            set => SetProperty(ref _triggers, value);
        }

        [Category("Modules")]
        [DisplayName("Modify modules")]
        [MonPropertyMetadata(MonGuiEditorOptions.CheckBox, Order = 1)]
        public bool ModifyModules
        {
            get => _modifyModules;
            set => SetProperty(ref _modifyModules, value);
        }

        /// <summary>
        /// Removes all present module includes of each expression before the new ones are added.
        /// </summary>
        [Category("Modules")]
        [DisplayName("Remove present modules first")]
        [MonPropertyMetadata(MonGuiEditorOptions.CheckBox, Order = 2)]
        public bool ClearModules
        {
            get => _clearModules;
            set => SetProperty(ref _clearModules, value);
        }

        /// <summary>
        /// Ids of the modules each expression includes; null for none.
        /// </summary>
        [Category("Modules")]
        [DisplayName("Modules")]
        [MonPropertyMetadata(MonGuiEditorOptions.CustomEditor, Order = 3)]
        public MonTextId[] ModuleIds
        {
            get => _moduleIds;
            set => SetProperty(ref _moduleIds, value);
        }

        public override bool CanPerform() =>
            base.CanPerform() || ModifyExecutionQueueSize || ModifyTriggers || ModifyModules;

        /// <summary>
        /// Applies the flagged changes to <paramref name="expression"/>. Data triggers on tags
        /// and modules that no longer exist are skipped.
        /// </summary>
        public void Apply(MonExpression expression)
        {
            if (expression == null) throw new ArgumentNullException(nameof(expression));
            if (ModifyDataType && DataType != null) expression.DataType = DataType;
            if (ModifyExecutionQueueSize) expression.ExecutionQueueSize = ExecutionQueueSize;
            if (ModifyTriggers)
            {
                if (ClearTriggers) expression.DeleteTriggers(0, expression.Triggers.Count());
                foreach (var trigger in (Triggers ?? Array.Empty<IMonGroupActionExpressionTrigger>()).OfType<MonGroupActionExpressionTrigger>())
                {
                    trigger.AddTo(expression);
                }
            }

            if (ModifyModules)
            {
                if (ClearModules) expression.Exclude(expression.Modules.ToList());
                var modules = expression.Context?.ScriptManager?.Collection;
                expression.Include((ModuleIds ?? Array.Empty<MonTextId>())
                    .Select(id => modules?.GetItemById(id)).Where(m => m != null).ToList());
            }

            ApplyPermissions(expression);
        }
    }
}
