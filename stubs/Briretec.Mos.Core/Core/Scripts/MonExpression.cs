// Stand-in for the maker's core library: expressions.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Briretec.Mos.Core.DataSources;
using Briretec.Mos.Core.DataTypes;
using Briretec.Mos.Core.Infrastructure.Validation;
using Briretec.Mos.Core.Metadata;
using Briretec.Mos.Core.Method;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.ObjectModel.Attributes;
using Briretec.Mos.Core.Security;
using Briretec.Mos.Core.Tags;
using Briretec.Mos.Core.TimeSeries;
using Briretec.Mos.Core.Validation;
using Newtonsoft.Json;

namespace Briretec.Mos.Core.Scripts
{
    /// <summary>
    /// A script the server runs when one of its <see cref="Triggers"/> fires; its result, of
    /// <see cref="DataType"/>, is a data source like a tag. It has input and output arguments and
    /// includes modules (<see cref="Modules"/>). Time series can record it. Every change is one undoable step.
    /// </summary>
    public class MonExpression : MonTextIdObject, IMonExpression, IMonTimeSeriesDataSource,
        IMonHierarchicalNode<IMonExpressionTrigger>,
        IMonHierarchicalNodeInternal<MonTextId, IMonMethodInputArgument>,
        IMonHierarchicalNodeInternal<MonTextId, IMonMethodOutputArgument>,
        IMonHierarchicalNodeInternal<MonStampId, MonLinkedModule>,
        IMonLocalClientAccessObject
    {
        private readonly MonChildCollection<MonStampId, MonLocalClientAccessInfo> _localPermissions;
        private EventHandler<IMonCollectionChangedArgs<MonLocalClientAccessInfo>> _localPermissionsChanged;
        private readonly MonExpressionTriggerCollection _triggers;
        private readonly MonChildCollection<MonTextId, IMonMethodInputArgument> _inputArguments;
        private readonly MonChildCollection<MonTextId, IMonMethodOutputArgument> _outputArguments;
        private readonly MonChildCollection<MonStampId, MonLinkedModule> _modules;
        private EventHandler<IMonCollectionChangedArgs<IMonExpressionTrigger>> _triggersChanged;
        private EventHandler<IMonCollectionChangedArgs<IMonMethodInputArgument>> _inputArgumentsChanged;
        private EventHandler<IMonCollectionChangedArgs<IMonMethodOutputArgument>> _outputArgumentsChanged;
        private EventHandler<IMonCollectionChangedArgs<MonLinkedModule>> _modulesChanged;
        private string _code = string.Empty;
        private string _comment;
        private MonDataType _dataType = MonDataType.Double;
        private int _executionQueueSize = DEFAULT_EXECUTION_QUEUE_SIZE;

        /// <summary>Runs that may wait while the expression is busy, for a new expression.</summary>
        public const int DEFAULT_EXECUTION_QUEUE_SIZE = 10;

        public MonExpression(MonTextId id) : base(id)
        {
            _triggers = new MonExpressionTriggerCollection(this, e => _triggersChanged?.Invoke(this, e));
            _inputArguments = new MonChildCollection<MonTextId, IMonMethodInputArgument>(this, e => _inputArgumentsChanged?.Invoke(this, e));
            _outputArguments = new MonChildCollection<MonTextId, IMonMethodOutputArgument>(this, e => _outputArgumentsChanged?.Invoke(this, e));
            _modules = new MonChildCollection<MonStampId, MonLinkedModule>(this, e => _modulesChanged?.Invoke(this, e));
            _localPermissions = new MonChildCollection<MonStampId, MonLocalClientAccessInfo>(this, e => _localPermissionsChanged?.Invoke(this, e));
        }

        public override MonObjectType ObjectType => MonObjectType.Expression;

        /// <summary>
        /// Marker the server counts expressions by.
        /// </summary>
        [JsonProperty("$kind")]
        public string JsonKind => "expression";

        #region Properties

        /// <summary>
        /// The name, shown on the General page.
        /// </summary>
        [Category("General")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        public new MonTextId ID
        {
            get => base.ID;
            set => base.ID = value;
        }

        [Category("General")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        public string Comment
        {
            get => _comment;
            set => SetProperty(ref _comment, value);
        }

        /// <summary>
        /// Data type of the result; an expression always has one.
        /// </summary>
        [Category("General")]
        [DisplayName("Data Type")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        public MonDataType DataType
        {
            get => _dataType;
            set => SetProperty(ref _dataType, value ?? throw new ArgumentNullException(nameof(value), "An expression needs a data type."));
        }

        [JsonIgnore]
        public bool IsRequired => true;

        /// <summary>
        /// How many runs may wait while the expression is still busy.
        /// </summary>
        [Category("General")]
        [DisplayName("Execution Queue Size")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        [MonRangeValidation(1, 1000)]
        public int ExecutionQueueSize
        {
            get => _executionQueueSize;
            set
            {
                MonPropertyValidation.Validate(this, nameof(ExecutionQueueSize), value);
                SetProperty(ref _executionQueueSize, value);
            }
        }

        /// <summary>
        /// Script text of the expression.
        /// </summary>
        [Category("Code")]
        [MonPropertyMetadata(MonGuiEditorOptions.CustomEditor)]
        public string Code
        {
            get => _code;
            set => SetProperty(ref _code, value ?? string.Empty);
        }

        [Category("Triggers")]
        [MonPropertyMetadata(MonGuiEditorOptions.CustomEditor)]
        [JsonIgnore]
        public IEnumerable<IMonExpressionTrigger> Triggers => _triggers;

        [Category("Input Arguments")]
        [DisplayName("Input Arguments")]
        [MonPropertyMetadata(MonGuiEditorOptions.CustomEditor)]
        [JsonIgnore]
        public IEnumerable<IMonMethodInputArgument> InputArguments => _inputArguments;

        [Category("Output Arguments")]
        [DisplayName("Output Arguments")]
        [MonPropertyMetadata(MonGuiEditorOptions.CustomEditor)]
        [JsonIgnore]
        public IEnumerable<IMonMethodOutputArgument> OutputArguments => _outputArguments;

        /// <summary>
        /// Links to the included modules.
        /// </summary>
        [Category("Modules")]
        [MonPropertyMetadata(MonGuiEditorOptions.CustomEditor)]
        [JsonIgnore]
        public IEnumerable<MonLinkedModule> Modules => _modules;

        /// <summary>
        /// The triggers, with a look-up of the module links by module stamp.
        /// </summary>
        [JsonIgnore]
        public MonExpressionTriggerCollection Collection => _triggers;

        #endregion
        ////////////////////////////////////////////////////////////////////////////////
        #region Triggers

        /// <summary>
        /// Adds a trigger that runs the expression every <paramref name="period"/> milliseconds.
        /// </summary>
        public MonPeriodicTrigger AddPeriodicTrigger(MonTextId id, int period)
        {
            var trigger = new MonPeriodicTrigger(id) { Period = period };
            _triggers.Add(trigger);
            return trigger;
        }

        /// <summary>
        /// Adds a trigger that runs the expression when <paramref name="source"/> changes.
        /// </summary>
        public MonDataTrigger AddDataTrigger(MonTextId id, MonTag source)
        {
            var trigger = new MonDataTrigger(id);
            trigger.SetDataSource(source);
            _triggers.Add(trigger);
            return trigger;
        }

        public void DeleteTriggers(IList<IMonExpressionTrigger> items) => _triggers.RemoveItems(items);

        public void DeleteTriggers(int index, int count) => _triggers.RemoveSpan(index, count);

        #endregion
        ////////////////////////////////////////////////////////////////////////////////
        #region Arguments

        public IMonMethodInputArgument AddMethodInputArgument(MonTextId id)
        {
            var argument = new MonMethodInputArgument(id);
            _inputArguments.Add(argument);
            return argument;
        }

        public void DeleteMethodInputArguments(IList<IMonMethodInputArgument> items) => _inputArguments.RemoveItems(items);

        public void DeleteMethodInputArguments(int index, int count) => _inputArguments.RemoveSpan(index, count);

        public IMonMethodOutputArgument AddMethodOutputArgument(MonTextId id)
        {
            var argument = new MonMethodOutputArgument(id);
            _outputArguments.Add(argument);
            return argument;
        }

        public void DeleteMethodOutputArguments(IList<IMonMethodOutputArgument> items) => _outputArguments.RemoveItems(items);

        public void DeleteMethodOutputArguments(int index, int count) => _outputArguments.RemoveSpan(index, count);

        #endregion
        ////////////////////////////////////////////////////////////////////////////////
        #region Modules

        /// <summary>
        /// Includes the modules not included yet (one undoable step).
        /// </summary>
        public void Include(IEnumerable<MonModule> modules)
        {
            var links = modules.Distinct()
                .Where(m => !_modules.ContainsId(MonStampId.CreateFrom(m)))
                .Select(m => new MonLinkedModule(m)).ToArray();
            _modules.InsertRange(_modules.Count, links);
        }

        /// <summary>
        /// Removes the given module links (one undoable step).
        /// </summary>
        public void Exclude(IEnumerable<MonLinkedModule> links) => _modules.RemoveItems(links.ToArray());

        #endregion
        ////////////////////////////////////////////////////////////////////////////////
        #region JSON

        [JsonProperty("Triggers")]
        private IMonExpressionTrigger[] TriggersJson
        {
            get => _triggers.ToArray();
            set => Replace(_triggers, value);
        }

        [JsonProperty("InputArguments")]
        private IMonMethodInputArgument[] InputArgumentsJson
        {
            get => _inputArguments.ToArray();
            set => Replace(_inputArguments, value);
        }

        [JsonProperty("OutputArguments")]
        private IMonMethodOutputArgument[] OutputArgumentsJson
        {
            get => _outputArguments.ToArray();
            set => Replace(_outputArguments, value);
        }

        /// <summary>
        /// Ids of the included modules (links to deleted modules are left out).
        /// </summary>
        [JsonProperty("Modules")]
        private string[] ModulesJson
        {
            get => _modules.Where(l => l.Module == null || l.Module.GetParent() != null).Select(l => l.ModuleId.Text).ToArray();
            set => Replace(_modules, (value ?? Array.Empty<string>()).Select(id => new MonLinkedModule(new MonTextId(id))).ToArray());
        }

        private static void Replace<TId, T>(MonChildCollection<TId, T> collection, IList<T> items)
            where TId : MonIdBase
            where T : IMonUniqueObject<TId>
        {
            collection.Clear();
            collection.InsertRange(0, items ?? Array.Empty<T>());
        }

        #endregion
        ////////////////////////////////////////////////////////////////////////////////
        #region Permissions

        [JsonIgnore, Category("Permissions"), DisplayName("Permissions"), MonPropertyMetadata]
        public MonLocalClientAccessInfo[] LocalPermissions => _localPermissions.ToArray();

        [JsonProperty("LocalPermissions")]
        private MonLocalClientAccessInfo[] LocalPermissionsJson
        {
            get => _localPermissions.ToArray();
            set => Replace(_localPermissions, value);
        }

        public MonLocalClientAccessInfo CreatePermission(MonRole role) => MonLocalClientAccessInfo.AddTo(_localPermissions, role);

        public void DeletePermissions(IList<MonLocalClientAccessInfo> permissions) => _localPermissions.RemoveItems(permissions);

        public void DeletePermissions(int index, int count) => _localPermissions.RemoveSpan(index, count);

        event EventHandler<IMonCollectionChangedArgs<MonLocalClientAccessInfo>> IMonHierarchicalNode<MonLocalClientAccessInfo>.ChildItemsChanged
        {
            add => _localPermissionsChanged += value;
            remove => _localPermissionsChanged -= value;
        }

        #endregion
        ////////////////////////////////////////////////////////////////////////////////
        #region Explicit interfaces

        event EventHandler<IMonCollectionChangedArgs<IMonExpressionTrigger>> IMonHierarchicalNode<IMonExpressionTrigger>.ChildItemsChanged
        {
            add => _triggersChanged += value;
            remove => _triggersChanged -= value;
        }

        event EventHandler<IMonCollectionChangedArgs<IMonMethodInputArgument>> IMonHierarchicalNode<IMonMethodInputArgument>.ChildItemsChanged
        {
            add => _inputArgumentsChanged += value;
            remove => _inputArgumentsChanged -= value;
        }

        event EventHandler<IMonCollectionChangedArgs<IMonMethodOutputArgument>> IMonHierarchicalNode<IMonMethodOutputArgument>.ChildItemsChanged
        {
            add => _outputArgumentsChanged += value;
            remove => _outputArgumentsChanged -= value;
        }

        event EventHandler<IMonCollectionChangedArgs<MonLinkedModule>> IMonHierarchicalNode<MonLinkedModule>.ChildItemsChanged
        {
            add => _modulesChanged += value;
            remove => _modulesChanged -= value;
        }

        MonChildCollection<MonTextId, IMonMethodInputArgument> IMonHierarchicalNodeInternal<MonTextId, IMonMethodInputArgument>.Collection => _inputArguments;

        MonChildCollection<MonTextId, IMonMethodOutputArgument> IMonHierarchicalNodeInternal<MonTextId, IMonMethodOutputArgument>.Collection => _outputArguments;

        MonChildCollection<MonStampId, MonLinkedModule> IMonHierarchicalNodeInternal<MonStampId, MonLinkedModule>.Collection => _modules;

        #endregion
    }
}
