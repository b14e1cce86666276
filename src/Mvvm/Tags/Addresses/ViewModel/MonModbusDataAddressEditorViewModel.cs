/*
 * Lets a user edit a Modbus data address (register or coil kind, start address, data type, element
 * count and, for numeric registers, bit index and MSB flag) and produces a validated prototype.
 * Each property keeps the user's raw value in a backing field, then AssignProperties builds a
 * brand-new prototype of the selected kind from all current values. Validation failures raised by
 * the prototype are stored as per-property errors instead of being thrown, so the editor always
 * holds the last input. Result is replaced on every edit, and GetResult exposes it through the
 * editor interface.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Tags.Addresses.Utils;
using Briretec.Mos.Core.DataAddress;
using Briretec.Mos.Core.DataTypes;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Validation;
using Briretec.Mos.Devices.Modbus.Addresses;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Tags.Addresses.ViewModel
{
    public class MonModbusDataAddressEditorViewModel : MonViewModelBase<IMonModbusDataAddressPrototype>, IMonDataAddressEditorViewModel
    {
        /// <summary>
        /// Rebuilt on every property change; it can carry only the values that passed validation,
        /// while the backing fields below keep everything the user typed.
        /// </summary>
        private IMonModbusDataAddressPrototype _result;
        private Type _selectedType;
        private MonDataType _dataType;
        private uint _startAddress;
        private uint _numberOfElements;
        private uint _bitIndex;
        private bool _isMsb;

        /// <summary>
        /// Seeds the backing fields directly, not through the setters, so the initial prototype is
        /// built only once. Models that are not numeric registers start with bit index 0 and MSB
        /// false.
        /// </summary>
        protected override void InitializeCore(IMonModbusDataAddressPrototype model)
        {
            base.InitializeCore(model);

            uint bitIndex = 0;
            bool isMsb = false;

            if (model is IMonNumericRegister numericRegister)
            {
                bitIndex = numericRegister.BitIndex;
                isMsb = numericRegister.IsMsb;
            }

            _selectedType = model.GetType();
            _dataType = model.DataType;
            _startAddress = model.StartAddress;
            _numberOfElements = model.NumberOfElements;
            _bitIndex = bitIndex;
            _isMsb = isMsb;

            AssignProperties(model.GetType(), model.StartAddress, model.DataType, model.NumberOfElements, bitIndex, isMsb);
        }

        private void RemoveErrorAndRiseProperty(string propertyName)
        {
            RemoveError(propertyName);
            this.RaisePropertyChanged(propertyName);
        }

        /// <summary>
        /// Each assignment has its own try block, so a rejected start address still lets data type
        /// and element count be applied and reported. A successful assignment clears that
        /// property's old error. Result is set even when some values failed.
        /// </summary>
        private void AssignProperties(Type type, uint startAddress, MonDataType dataType, uint numberOfElements, uint bitIndex, bool isMsb)
        {
            var newPrototype = RecreatePrototype(type);

            try
            {
                newPrototype.StartAddress = startAddress;
                RemoveErrorAndRiseProperty(nameof(StartAddress));
            }
            catch (MonValidationException exception)
            {
                AddError(exception.PropertyInfo.Name, exception.Message, true);
                this.RaisePropertyChanged(exception.PropertyInfo.Name);
            }

            try
            {
                newPrototype.DataType = dataType;
                RemoveErrorAndRiseProperty(nameof(DataType));
            }
            catch (MonValidationException exception)
            {
                AddError(exception.PropertyInfo.Name, exception.Message, true);
                this.RaisePropertyChanged(exception.PropertyInfo.Name);
            }

            try
            {
                newPrototype.NumberOfElements = numberOfElements;
                RemoveErrorAndRiseProperty(nameof(NumberOfElements));
            }
            catch (MonValidationException exception)
            {
                AddError(exception.PropertyInfo.Name, exception.Message, true);
                this.RaisePropertyChanged(exception.PropertyInfo.Name);
            }

            // Bit index and MSB share one block: if BitIndex throws, IsMsb is skipped and neither
            // error is cleared. Coil prototypes ignore both values, but the fields keep them for a
            // later switch back to a register type.
            try
            {
                if (newPrototype is IMonNumericRegister numericRegister)
                {
                    numericRegister.BitIndex = bitIndex;
                    numericRegister.IsMsb = isMsb;
                    RemoveErrorAndRiseProperty(nameof(BitIndex));
                    RemoveErrorAndRiseProperty(nameof(IsMsb));
                }
            }
            catch (MonValidationException exception)
            {
                AddError(exception.PropertyInfo.Name, exception.Message, true);
                this.RaisePropertyChanged(exception.PropertyInfo.Name);
            }

            Result = newPrototype;
        }

        /// <summary>
        /// Only these four kinds are supported; any other type, including null, throws
        /// ArgumentException, so SelectedType must come from the Types list.
        /// </summary>
        private IMonModbusDataAddressPrototype RecreatePrototype(Type type)
        {
            if (type == typeof(MonHoldingRegisterPrototype))
            {
                return new MonHoldingRegisterPrototype(MonPrototypeSettings.DeepWithValidation);
            }

            if (type == typeof(MonInternalRegisterPrototype))
            {
                return new MonInternalRegisterPrototype(MonPrototypeSettings.DeepWithValidation);
            }

            if (type == typeof(MonInputCoilsPrototype))
            {
                return new MonInputCoilsPrototype(MonPrototypeSettings.DeepWithValidation);
            }

            if (type == typeof(MonOutputCoilsPrototype))
            {
                return new MonOutputCoilsPrototype(MonPrototypeSettings.DeepWithValidation);
            }

            throw new ArgumentException("type");
        }

        /// <summary>
        /// A new list is built on every read; its Type values are the ones RecreatePrototype
        /// accepts.
        /// </summary>
        public List<MonComboBoxItemViewModel> Types =>
            new List<MonComboBoxItemViewModel>
            {
                new MonComboBoxItemViewModel("Output Coils (0xxxxx)", typeof(MonOutputCoilsPrototype)),
                new MonComboBoxItemViewModel("Input Coils (1xxxxx)", typeof(MonInputCoilsPrototype)),
                new MonComboBoxItemViewModel("Internal Register (3xxxxx)", typeof(MonInternalRegisterPrototype)),
                new MonComboBoxItemViewModel("Holding Register (4xxxxx)", typeof(MonHoldingRegisterPrototype))
            };

        /// <summary>
        /// Sorted by display text, not by the order of MonDataType.DataTypes.
        /// </summary>
        public List<MonComboBoxItemViewModel> SupportedDataTypes =>
            MonDataType.DataTypes
                .Select(x => new MonComboBoxItemViewModel(MonDataAddressEditorUtils.GetDisplayString(x.Value), x.Value))
                .OrderBy(x => x.DisplayText)
                .ToList();

        public Type SelectedType
        {
            get => _selectedType;
            set
            {
                _selectedType = value;
                // Errors from the previous kind are dropped first, because AssignProperties only
                // re-adds errors for values the new kind rejects.
                ClearErrors();

                AssignProperties(value, StartAddress, DataType, NumberOfElements, BitIndex, IsMsb);

                this.RaisePropertyChanged();
                // Raised here since a change of kind may change which data types the view should
                // show.
                this.RaisePropertyChanged(nameof(SupportedDataTypes));
            }
        }

        public MonDataType DataType
        {
            get => _dataType;
            set
            {
                // The field is stored before validation, so an invalid value stays visible;
                // AssignProperties raises the change notification and records any error.
                _dataType = value;
                AssignProperties(SelectedType, StartAddress, value, NumberOfElements, BitIndex, IsMsb);
            }
        }

        public uint StartAddress
        {
            get => _startAddress;
            set
            {
                _startAddress = value;
                AssignProperties(SelectedType, value, DataType, NumberOfElements, BitIndex, IsMsb);
            }
        }

        public uint BitIndex
        {
            get => _bitIndex;
            set
            {
                _bitIndex = value;
                AssignProperties(SelectedType, StartAddress, DataType, NumberOfElements, value, IsMsb);
            }
        }

        public bool IsMsb
        {
            get => _isMsb;
            set
            {
                _isMsb = value;
                AssignProperties(SelectedType, StartAddress, DataType, NumberOfElements, BitIndex, value);
            }
        }

        public uint NumberOfElements
        {
            get => _numberOfElements;
            set
            {
                _numberOfElements = value;
                AssignProperties(SelectedType, StartAddress, DataType, value, BitIndex, IsMsb);
            }
        }

        /// <summary>
        /// The setter is private and is only written by AssignProperties, which builds a new
        /// instance each time.
        /// </summary>
        public IMonModbusDataAddressPrototype Result
        {
            get => _result;
            private set => this.RaiseAndSetIfChanged(ref _result, value);
        }

        /// <summary>
        /// Returns the prototype as its base interface type for callers that only know
        /// IMonDataAddressEditorViewModel; it may hold partially rejected input, so errors should
        /// be checked first.
        /// </summary>
        public IMonDataAddressPrototype GetResult()
        {
            return Result;
        }
    }
}
