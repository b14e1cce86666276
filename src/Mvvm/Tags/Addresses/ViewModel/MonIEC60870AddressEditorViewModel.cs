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
    /// address and the options of that direction (polled read, time tag). A new prototype is made
    /// on every edit; an IOA the prototype refuses is shown as an error and keeps the last result.
    /// </summary>
    public class MonIEC60870AddressGeneratorViewModel : MonViewModelBase<IMonIOADataAddressPrototype>
    {
        private string _selectedAsdu;
        private uint _ioa;
        private bool _requested;
        private bool _useTimestamp;
        private IMonIOADataAddressPrototype _result;

        protected override void InitializeCore(IMonIOADataAddressPrototype model)
        {
            base.InitializeCore(model);

            // Fields are copied without a rebuild; the model itself is the first result.
            _selectedAsdu = model.AsduType;
            _ioa = model.IOA;
            _requested = (model as MonIEC60870MonitorAddressPrototype)?.ReadMode == MonIEC60870ReadMode.ByPolling;
            _useTimestamp = (model as MonIEC60870ControlAddressPrototype)?.UseTimestamp == true;
            _result = model;
        }

        /// <summary>
        /// Choosing an ASDU type with a time tag also checks Use Timestamp, and the reverse.
        /// </summary>
        public string SelectedAsdu
        {
            get => _selectedAsdu;
            set
            {
                _selectedAsdu = value;
                _useTimestamp = (Create() as MonIEC60870ControlAddressPrototype)?.UseTimestamp == true;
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
        /// Every monitor ASDU type can be read by polling.
        /// </summary>
        public bool IsEnableRequest => true;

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
        /// The ASDU types edited here carry no further options.
        /// </summary>
        public IEnumerable<string> Options => Array.Empty<string>();

        public string SelectedOption { get; set; }

        public IEnumerable<string> SubOptions => Array.Empty<string>();

        public string SelectedSubOption { get; set; }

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

            if (temp is MonIEC60870MonitorAddressPrototype monitor)
            {
                monitor.ReadMode = _requested ? MonIEC60870ReadMode.ByPolling : MonIEC60870ReadMode.Spontaneous;
            }
            else if (temp is MonIEC60870ControlAddressPrototype control)
            {
                control.UseTimestamp = _useTimestamp;
                _selectedAsdu = control.AsduType;
            }

            if (!HasErrors)
            {
                Result = temp;
            }

            this.RaisePropertyChanged(nameof(SelectedAsdu));
            this.RaisePropertyChanged(nameof(IOA));
            this.RaisePropertyChanged(nameof(Requested));
            this.RaisePropertyChanged(nameof(UseTimestamp));
        }
    }
}
