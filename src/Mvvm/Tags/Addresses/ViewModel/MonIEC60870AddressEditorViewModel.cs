using System;
using System.Collections.Generic;
using System.Linq;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Core.DataAddress;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Validation;
using Briretec.Mos.Devices.IEC60870.Addresses;
using Briretec.Mos.Devices.IEC60870.Addresses.Control;
using Briretec.Mos.Devices.IEC60870.Addresses.Monitor;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Tags.Addresses.ViewModel
{
    /// <summary>
    /// Edits an IEC 60870 address. It keeps one generator for the monitor direction and one for the
    /// control direction, so switching direction does not lose the other draft; only the selected
    /// direction is returned.
    /// </summary>
    public class MonIEC60870AddressEditorViewModel : MonViewModelBase<IMonIOADataAddressPrototype>, IMonDataAddressEditorViewModel
    {
        private MonIEC60870DataAddressType _selectedAddressType;

        public static List<MonComboBoxItemViewModel> MonitorAsduTypes { get; } = GetAsduTypes("M_");

        public static List<MonComboBoxItemViewModel> ControlAsduTypes { get; } = GetAsduTypes("C_");

        private static List<MonComboBoxItemViewModel> GetAsduTypes(string prefix) => MonIEC60870DataAddressPrototype.AsduTypes
            .Where(x => x.StartsWith(prefix, StringComparison.Ordinal))
            .Select(x => new MonComboBoxItemViewModel(x, x))
            .ToList();

        public override void Dispose()
        {
            base.Dispose();
            MonitorGenerator?.Dispose();
            ControlGenerator?.Dispose();
        }

        protected override void InitializeCore(IMonIOADataAddressPrototype model)
        {
            base.InitializeCore(model);

            // The model's own direction is edited as it is; the other direction starts from a
            // default address of its first ASDU type.
            MonitorGenerator = new MonIEC60870AddressGeneratorViewModel();
            MonitorGenerator.Initialize(model as MonIEC60870MonitorAddressPrototype
                                        ?? new MonBooleanValueMonitorAddressPrototype(MonPrototypeSettings.DeepWithValidation));
            ControlGenerator = new MonIEC60870AddressGeneratorViewModel();
            ControlGenerator.Initialize(model as MonIEC60870ControlAddressPrototype
                                        ?? new MonSingleCommandControlAddressPrototype(MonPrototypeSettings.DeepWithValidation));
            _selectedAddressType = model is MonIEC60870ControlAddressPrototype ? MonIEC60870DataAddressType.Control : MonIEC60870DataAddressType.Monitor;
        }

        public MonIEC60870DataAddressType SelectedAddressType
        {
            get => _selectedAddressType;
            set => this.RaiseAndSetIfChanged(ref _selectedAddressType, value);
        }

        public MonIEC60870AddressGeneratorViewModel MonitorGenerator { get; private set; }

        public MonIEC60870AddressGeneratorViewModel ControlGenerator { get; private set; }

        public IMonDataAddressPrototype GetResult()
        {
            return SelectedAddressType == MonIEC60870DataAddressType.Control ? ControlGenerator.Result : MonitorGenerator.Result;
        }
    }

    /// <summary>
    /// Builds the address of one direction from the chosen ASDU type, the information object
    /// address and the options of that direction (monitor: time tag, polled read; control: select
    /// before execute, qualifier of a single command, time tag). A new prototype is made on every
    /// edit; an IOA the prototype refuses is shown as an error and keeps the last result.
    /// </summary>
    public class MonIEC60870AddressGeneratorViewModel : MonViewModelBase<IMonIOADataAddressPrototype>
    {
        private static readonly string[] MonitorOptions = { "No time tag", "CP56Time2a time tag" };
        private static readonly string[] ControlOptions = { "Direct execute", "Select and execute" };
        private static readonly string[] Qualifiers = { "No additional definition", "Short pulse", "Long pulse", "Persistent output" };

        private string _selectedAsdu;
        private uint _ioa;
        private bool _requested;
        private bool _useTimestamp;
        private bool _selectBeforeExecute;
        private MonIEC60870CommandQualifier _qualifier;
        private IMonIOADataAddressPrototype _result;

        protected override void InitializeCore(IMonIOADataAddressPrototype model)
        {
            base.InitializeCore(model);

            // Fields are copied without a rebuild; the model itself is the first result.
            _selectedAsdu = model.AsduType;
            _ioa = model.IOA;
            _requested = (model as MonIEC60870MonitorAddressPrototype)?.ReadMode == MonIEC60870ReadMode.ByPolling;
            _useTimestamp = ((MonIEC60870DataAddressPrototype)model).UseTimestamp;
            _selectBeforeExecute = (model as MonIEC60870ControlAddressPrototype)?.SelectBeforeExecute == true;
            _qualifier = (model as MonSingleCommandControlAddressPrototype)?.Qualifier ?? MonIEC60870CommandQualifier.None;
            _result = model;
        }

        /// <summary>
        /// Choosing an ASDU type with a time tag also sets the time tag option, and the reverse.
        /// </summary>
        public string SelectedAsdu
        {
            get => _selectedAsdu;
            set
            {
                _selectedAsdu = value;
                _useTimestamp = Create().UseTimestamp;
                Rebuild();
            }
        }

        public uint IOA
        {
            get => _ioa;
            set
            {
                _ioa = value;
                Rebuild();
            }
        }

        /// <summary>
        /// Monitor direction: the value is read by polling instead of sent spontaneously.
        /// </summary>
        public bool Requested
        {
            get => _requested;
            set
            {
                _requested = value;
                Rebuild();
            }
        }

        /// <summary>
        /// A monitored value is read by polling (interrogation) only without time tag.
        /// </summary>
        public bool IsEnableRequest => !_useTimestamp;

        /// <summary>
        /// Control direction: the command is sent with a time tag.
        /// </summary>
        public bool UseTimestamp
        {
            get => _useTimestamp;
            set
            {
                _useTimestamp = value;
                Rebuild();
            }
        }

        /// <summary>
        /// Monitor direction: without or with time tag; control direction: direct execute or select
        /// and execute.
        /// </summary>
        public IEnumerable<string> Options => Model is MonIEC60870ControlAddressPrototype ? ControlOptions : MonitorOptions;

        public string SelectedOption
        {
            get => Model is MonIEC60870ControlAddressPrototype ? ControlOptions[_selectBeforeExecute ? 1 : 0] : MonitorOptions[_useTimestamp ? 1 : 0];
            set
            {
                if (value == null) return;
                if (Model is MonIEC60870ControlAddressPrototype) _selectBeforeExecute = value == ControlOptions[1];
                else _useTimestamp = value == MonitorOptions[1];
                Rebuild();
            }
        }

        /// <summary>
        /// The qualifiers of a single command; the other ASDU types have none.
        /// </summary>
        public IEnumerable<string> SubOptions => Result is MonSingleCommandControlAddressPrototype ? Qualifiers : Array.Empty<string>();

        public string SelectedSubOption
        {
            get => Result is MonSingleCommandControlAddressPrototype ? Qualifiers[(int)_qualifier] : null;
            set
            {
                if (value == null) return;
                _qualifier = (MonIEC60870CommandQualifier)Array.IndexOf(Qualifiers, value);
                Rebuild();
            }
        }

        public IMonIOADataAddressPrototype Result
        {
            get => _result;
            private set => this.RaiseAndSetIfChanged(ref _result, value);
        }

        private MonIEC60870DataAddressPrototype Create() =>
            MonIEC60870DataAddressPrototype.Parse(_selectedAsdu + ":0", MonPrototypeSettings.DeepWithValidation);

        private void Rebuild()
        {
            var temp = Create();
            try
            {
                temp.IOA = _ioa;
                RemoveError(nameof(IOA));
            }
            catch (MonValidationException exception)
            {
                AddError(nameof(IOA), exception.Message, true);
            }

            temp.UseTimestamp = _useTimestamp;
            _selectedAsdu = temp.AsduType;
            if (temp is MonIEC60870MonitorAddressPrototype monitor)
            {
                monitor.ReadMode = _requested && !_useTimestamp ? MonIEC60870ReadMode.ByPolling : MonIEC60870ReadMode.Spontaneous;
            }
            else if (temp is MonIEC60870ControlAddressPrototype control)
            {
                control.SelectBeforeExecute = _selectBeforeExecute;
                if (control is MonSingleCommandControlAddressPrototype command)
                    command.Qualifier = _qualifier;
            }

            if (!HasErrors)
            {
                Result = temp;
            }

            this.RaisePropertyChanged(nameof(SelectedAsdu));
            this.RaisePropertyChanged(nameof(IOA));
            this.RaisePropertyChanged(nameof(Requested));
            this.RaisePropertyChanged(nameof(UseTimestamp));
            this.RaisePropertyChanged(nameof(IsEnableRequest));
            this.RaisePropertyChanged(nameof(SelectedOption));
            this.RaisePropertyChanged(nameof(SubOptions));
            this.RaisePropertyChanged(nameof(SelectedSubOption));
        }
    }
}
