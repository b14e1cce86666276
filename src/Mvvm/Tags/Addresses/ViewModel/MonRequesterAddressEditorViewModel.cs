/*
 * Edits a data address for a requester-style connector. On initialization it asks the connector
 * capabilities which address kinds (columnar, variable, JSON path, XML path) are supported. It
 * builds one child view model for each kind that has either the incoming prototype or a default,
 * then sets the incoming prototype's kind as selected. Setting any of the Is* flags recomputes
 * WorkingItem. The property viewer observes WorkingItem and GetResult reads it, so InitializeCore
 * must run before the flags are set, because the child view models it creates are what WorkingItem
 * returns.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Tags.Addresses.Model;
using Briretec.Mos.Core.DataAddress;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Stores.DataConnectors;
using Briretec.Mos.Stores.DataConnectors.Addresses;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Tags.Addresses.ViewModel
{
    public class MonRequesterAddressEditorViewModel : MonViewModelBase<IMonSpecificConnectorAddressPrototype>, IMonDataAddressEditorViewModel
    {
        private bool _canBeVariable;
        private bool? _isVariable;
        private bool _canBeJPath;
        private bool? _isJPath;
        private bool _canBeXPath;
        private bool? _isXPath;
        private bool _canBeColumnar;
        private bool? _isColumnar;
        private IMonViewModelBase _workingItem;
        /// <summary>
        /// May be null, as the design-time subclass passes null. When it is null, the variable kind
        /// depends only on connector support.
        /// </summary>
        private readonly IMonCommonAbstractRequester _device;
        /// <summary>
        /// Each of the four child fields stays null when neither an incoming prototype nor a
        /// default exists for its kind, so GetWorkingItem can return null for that kind.
        /// </summary>
        private MonViewModelBase<MonColumnarAddressModel> _columnarItem;
        private MonViewModelBase<MonVariableAddressModel> _variableItem;
        private MonViewModelBase<MonJPathAddressModel> _jsonItem;
        private MonViewModelBase<MonXPathAddressModel> _xmlItem;
        private ReactiveCommand<Unit, bool> _completeCommand;
        private MonConnectorAddressPropertyViewerViewModel _propertyViewer;

        public MonRequesterAddressEditorViewModel(IMonCommonAbstractRequester device)
        {
            _device = device;
        }

        public bool CanBeColumnar
        {
            get => _canBeColumnar;
            private set => this.RaiseAndSetIfChanged(ref _canBeColumnar, value);
        }

        public bool? IsColumnar
        {
            get => _isColumnar;
            // Every Is* setter stores its flag and then recomputes WorkingItem. Several flags may
            // be true at once, and GetWorkingItem resolves that by priority.
            set
            {
                this.RaiseAndSetIfChanged(ref _isColumnar, value);
                WorkingItem = GetWorkingItem();
            }
        }

        public bool CanBeVariable
        {
            get => _canBeVariable;
            private set => this.RaiseAndSetIfChanged(ref _canBeVariable, value);
        }

        public bool? IsVariable
        {
            get => _isVariable;
            set
            {
                this.RaiseAndSetIfChanged(ref _isVariable, value);
                WorkingItem = GetWorkingItem();
            }
        }

        public bool CanBeJPath
        {
            get => _canBeJPath;
            private set => this.RaiseAndSetIfChanged(ref _canBeJPath, value);
        }

        public bool? IsJPath
        {
            get => _isJPath;
            set
            {
                this.RaiseAndSetIfChanged(ref _isJPath, value);
                WorkingItem = GetWorkingItem();
            }
        }

        public bool CanBeXPath
        {
            get => _canBeXPath;
            private set => this.RaiseAndSetIfChanged(ref _canBeXPath, value);
        }

        public bool? IsXPath
        {
            get => _isXPath;
            set
            {
                this.RaiseAndSetIfChanged(ref _isXPath, value);
                WorkingItem = GetWorkingItem();
            }
        }

        public IMonViewModelBase WorkingItem
        {
            get => _workingItem;
            private set => this.RaiseAndSetIfChanged(ref _workingItem, value);
        }

        public override void Dispose()
        {
            // The child fields may be null for kinds that were never built, hence the
            // null-conditional calls.
            base.Dispose();
            _columnarItem?.Dispose();
            _variableItem?.Dispose();
            _jsonItem?.Dispose();
            _xmlItem?.Dispose();
            _propertyViewer?.Dispose();
            _completeCommand?.Dispose();
        }

        protected override void InitializeCore(IMonSpecificConnectorAddressPrototype model)
        {
            base.InitializeCore(model);

            var connectorType = MonConnectorCapabilities.Find(model.ConnectorType);

            CanBeColumnar = connectorType.SupportedAddressTypes.Contains(MonConnectorAddressType.Columnar);
            // Variable needs both connector support and either no device or a device whose
            // IsCustomTemplate returns true.
            CanBeVariable = connectorType.SupportedAddressTypes.Contains(MonConnectorAddressType.Variable) &&
                            (_device == null || _device.IsCustomTemplate());
            CanBeJPath = connectorType.SupportedAddressTypes.Contains(MonConnectorAddressType.JsonPath);
            CanBeXPath = connectorType.SupportedAddressTypes.Contains(MonConnectorAddressType.XmlPath);

            PropertyViewer = new MonConnectorAddressPropertyViewerViewModel(model.ConnectorType);
            // The viewer is handed the WorkingItem stream before any Is* flag is set below, so the
            // first selection reaches it.
            PropertyViewer.Initialize(this.WhenAnyValue(x => x.WorkingItem));

            // Checks run in this order, so a prototype matching more than one test is treated as
            // variable first, then columnar. A prototype matching none throws
            // ArgumentOutOfRangeException.
            if (model is IMonVariableAddressPrototype variableModel)
            {               
                SetupActualOrDefaultVms(null, variableModel, null, null);
                IsVariable = true;
            }
            else if (model is IMonColumnarAddressPrototype columnarModel)
            {
                SetupActualOrDefaultVms(columnarModel, null, null, null);
                IsColumnar = true;
            }
            else if (model is MonJsonPathDataAddressPrototype jsonModel)
            {
                 SetupActualOrDefaultVms(null, null, jsonModel, null);
                  IsJPath = true;
            }
            else if (model is MonXmlPathDataAddressPrototype xmlModel)
            {
                SetupActualOrDefaultVms(null, null, null, xmlModel);
                 IsXPath = true;
            }
            else
            {
                throw new ArgumentOutOfRangeException(nameof(model));
            }
            
            // The command can always execute and always yields true. The chosen address is read
            // separately through GetResult.
            CompleteCommand = ReactiveCommand.Create(() => true, Observable.Return(true));
        }
 
        private void SetupActualOrDefaultVms(IMonColumnarAddressPrototype columnar, IMonVariableAddressPrototype variable, MonJsonPathDataAddressPrototype json, MonXmlPathDataAddressPrototype xml)
        {
            // Produces one default per kind for the connector type. A default is used only where
            // the matching argument is null.
            MonColumnarAddressModel.TakeTypedDefaults(Model.ConnectorType, 
                MonPrototypeSettings.DeepWithValidation, out var columnarDefaults, out var variableDefaults, out var jsonDefaults, out var xmlDefaults);

            // For a columnar model, this block wraps that model, and the other three blocks wrap
            // their defaults if the connector has them.
            if (columnar != null || columnarDefaults != null)
            {
                _columnarItem = new MonViewModelBase<MonColumnarAddressModel>();        
                _columnarItem.Initialize(new MonColumnarAddressModel(columnar ?? columnarDefaults));
            }

            if (variable != null || variableDefaults != null)
            {
                _variableItem = new MonViewModelBase<MonVariableAddressModel>();
                _variableItem.Initialize(new MonVariableAddressModel(variable ?? variableDefaults));
            }

            if (json != null || jsonDefaults != null)
            {
                _jsonItem = new MonViewModelBase<MonJPathAddressModel>();
                _jsonItem.Initialize(new MonJPathAddressModel(json ?? jsonDefaults));
            }

            if (xml != null || xmlDefaults != null)
            {
                _xmlItem = new MonViewModelBase<MonXPathAddressModel>();
                _xmlItem.Initialize(new MonXPathAddressModel(xml ?? xmlDefaults));
            }
        }

        public ReactiveCommand<Unit, bool> CompleteCommand
        {
            get => _completeCommand;
            private set => this.RaiseAndSetIfChanged(ref _completeCommand, value);
        }

        public IMonDataAddressPrototype GetResult()
        {
            // Requires WorkingItem to implement IMonKnownViewModel<IMonConnectorAddressModel>. If
            // none is selected, the cast yields null and reading Model throws.
            return (WorkingItem as IMonKnownViewModel<IMonConnectorAddressModel>).Model.GetAddress();
        }

        public MonConnectorAddressPropertyViewerViewModel PropertyViewer
        {
            get => _propertyViewer;
            private set => this.RaiseAndSetIfChanged(ref _propertyViewer, value);
        }

        private IMonViewModelBase GetWorkingItem()
        {
            // Priority is columnar, then variable, then JSON path, then XML path. For example,
            // IsColumnar false and IsVariable true returns the variable item, and no true flag
            // returns null.
            return IsColumnar == true ? 
                (IMonViewModelBase)_columnarItem :
                IsVariable == true ?
                    (IMonViewModelBase)_variableItem :
                    IsJPath == true ?
                        _jsonItem :
                        IsXPath == true ? 
                            _xmlItem : null;
        }
    }

    public class MonDesignMonRequesterAddressEditorViewModel  : MonRequesterAddressEditorViewModel
    {
        /// <summary>
        /// Parameterless constructor for design-time use, passing a null device.
        /// </summary>
        public MonDesignMonRequesterAddressEditorViewModel() : base(null)
        {
        }
    }
}
