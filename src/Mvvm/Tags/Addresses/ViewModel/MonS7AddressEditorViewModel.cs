/*
 * Edits an S7 address by building a fresh prototype for the selected memory area on every property
 * change. Each setter stores its backing field and calls AssignProperties with the current values.
 * That method assigns each value inside its own try block, so a validation failure on one property
 * records an error for that property without stopping the others. It then publishes the prototype
 * as Result. InitializeCore copies values from the incoming model and runs one such pass, and
 * GetResult returns Result.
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
using Briretec.Mos.Devices.S7;
using Briretec.Mos.Devices.S7.Addresses;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Tags.Addresses.ViewModel
{
    public class MonS7AddressEditorViewModel : MonViewModelBase<MonS7DataAddressPrototype>, IMonDataAddressEditorViewModel
    {
        private MonS7DataAddressPrototype _result;
        private MonDataType _dataType;
        private MonS7MemoryType _selectedType;
        private uint _startAddress;
        private uint _numberOfElements;
        private uint _bitIndex;
        /// <summary>
        /// Starts at 1 and keeps that value unless the model is a data block address. It is still
        /// passed to AssignProperties for other areas, where it is not applied.
        /// </summary>
        private ushort _dbNumber = 1;

        protected override void InitializeCore(MonS7DataAddressPrototype model)
        {
            base.InitializeCore(model);

            _dataType = model.DataType;
            _startAddress = model.StartAddress;
            // The area is derived through MonS7Utils from the model instead of being stored on it.
            _selectedType = MonS7Utils.GetS7PrototypeAddressAreaAlias(model);
            _numberOfElements = model.NumberOfElements;
            _bitIndex = model.BitIndex;

            if (model is IMonS7DataBlockAddress dbModel)
            {
                _dbNumber = dbModel.DbNumber;
            }

            // This initial pass fills Result and the per-property error state before any user
            // edit.
            AssignProperties(_selectedType, _startAddress, _dataType, _numberOfElements, _bitIndex, _dbNumber);
        }

        /// <summary>
        /// A new list is built on each read.
        /// </summary>
        public List<MonComboBoxItemViewModel> Types => new List<MonComboBoxItemViewModel>
        {
            new MonComboBoxItemViewModel("Data Block (DB)", MonS7MemoryType.DataBlock),
            new MonComboBoxItemViewModel("Input", MonS7MemoryType.Input),
            new MonComboBoxItemViewModel("Merker", MonS7MemoryType.Merker),
            new MonComboBoxItemViewModel("Output", MonS7MemoryType.Output),    
        };

        public List<MonComboBoxItemViewModel> SupportedDataTypes
        {
            get
            {
                // Lists every entry of MonDataType.DataTypes, sorted by display text, rebuilt on
                // each read.
                return MonDataType.DataTypes.Select(x => new MonComboBoxItemViewModel(x.Value.GetDisplayString(), x.Value))
                    .OrderBy(x => x.DisplayText)
                    .ToList();
            }
        }

        public MonS7MemoryType SelectedType
        {
            get => _selectedType;
            set 
            {                
                this.RaiseAndSetIfChanged(ref _selectedType, value);
                // Errors from the previous area are cleared so that only errors raised by the new
                // area's prototype remain after the pass below.
                ClearErrors();
                AssignProperties(value, StartAddress, DataType, NumberOfElements, BitIndex, DbNumber);
                this.RaisePropertyChanged("SelectedType");
                this.RaisePropertyChanged("SupportedDataTypes");
            }
        }

        public MonDataType DataType
        {
            get => _dataType;
            set
            {
                // The setters skip their own change notification, because AssignProperties raises
                // PropertyChanged for each property as it validates it.
                _dataType = value;
                AssignProperties(SelectedType, StartAddress, value, NumberOfElements, BitIndex, DbNumber);
            }
        }

        public uint StartAddress
        {
            get => _startAddress;
            set
            {
                _startAddress = value;
                AssignProperties(SelectedType, value, DataType, NumberOfElements, BitIndex, DbNumber);
            }
        }

        public uint NumberOfElements
        {
            get => _numberOfElements;
            set
            {
                _numberOfElements = value;
                AssignProperties(SelectedType, StartAddress, DataType, value, BitIndex, DbNumber);
            }
        }

        public uint BitIndex
        {
            get => _bitIndex;
            set
            {
                _bitIndex = value;
                AssignProperties(SelectedType, StartAddress, DataType, NumberOfElements, value, DbNumber);             
            }
        }

        public ushort DbNumber
        {
            get => _dbNumber;
            set
            {
                _dbNumber = value;
                AssignProperties(SelectedType, StartAddress, DataType, NumberOfElements, BitIndex, value);             
            }
        }

        public MonS7DataAddressPrototype Result
        {
            get => _result;
            private set => this.RaiseAndSetIfChanged(ref _result, value);
        }

        /// <summary>
        /// Public, so it can also be called directly with arbitrary values. Each call discards the
        /// previous Result rather than updating it.
        /// </summary>
        public void AssignProperties(MonS7MemoryType memoryType, uint startAddress, MonDataType dataType, uint numberOfElements, uint bitIndex, ushort dbNumber)
        {
            // A fresh prototype is built every time, so nothing carries over from the previous
            // Result. Switching from DataBlock to Input, for example, drops the DB number.
            var result = RecreatePrototype(memoryType);

            // Assignments run in the order StartAddress, DataType, NumberOfElements, BitIndex,
            // then DbNumber. A MonValidationException on one is caught, so the later ones are
            // still attempted.
            try
            {
                result.StartAddress = startAddress;
                RemoveErrorAndRiseProperty(nameof(StartAddress));
            }
            catch (MonValidationException vex)
            {
                // The error is recorded and the notification raised under the property name
                // carried by the exception.
                AddError(vex.PropertyInfo.Name, vex.Message, true);  
                this.RaisePropertyChanged(vex.PropertyInfo.Name);
            }

            try
            {
                result.DataType = dataType;
                RemoveErrorAndRiseProperty(nameof(DataType));
            }
            catch (MonValidationException vex)
            {
                AddError(vex.PropertyInfo.Name, vex.Message, true);
                this.RaisePropertyChanged(vex.PropertyInfo.Name);
            }

            try
            {
                result.NumberOfElements = numberOfElements;
                RemoveErrorAndRiseProperty(nameof(NumberOfElements));
            }
            catch (MonValidationException vex)
            {
                AddError(vex.PropertyInfo.Name, vex.Message, true);
                this.RaisePropertyChanged(vex.PropertyInfo.Name);
            }

            try
            {
                result.BitIndex = bitIndex;
                RemoveErrorAndRiseProperty(nameof(BitIndex));
            }
            catch (MonValidationException vex)
            {
                AddError(vex.PropertyInfo.Name, vex.Message, true);
                this.RaisePropertyChanged(vex.PropertyInfo.Name);
            }


            // Only data block prototypes take a DB number. For other areas no DbNumber error is
            // added or removed here.
            if (result is IMonS7DataBlockAddress dbAddress)
            {
                try
                {
                    dbAddress.DbNumber = dbNumber;
                    RemoveErrorAndRiseProperty(nameof(DbNumber));
                }
                catch (MonValidationException vex)
                {
                    AddError(vex.PropertyInfo.Name, vex.Message, true);
                    this.RaisePropertyChanged(vex.PropertyInfo.Name);
                }
            }

            // Result is replaced even if one or more assignments raised validation errors.
            Result = result;
        }

        private static MonS7DataAddressPrototype RecreatePrototype(MonS7MemoryType memoryType)
        {
            // Each area gets its own prototype type, created with deep validation. Any other enum
            // value throws ArgumentOutOfRangeException.
            switch (memoryType)
            {
                case MonS7MemoryType.Input:
                    return new MonS7InputAddressPrototype(MonPrototypeSettings.DeepWithValidation);
                case MonS7MemoryType.Output:
                    return new MonS7OutputAddressPrototype(MonPrototypeSettings.DeepWithValidation);
                case MonS7MemoryType.Merker:
                    return new MonS7MerkerAddressPrototype(MonPrototypeSettings.DeepWithValidation);
                case MonS7MemoryType.DataBlock:
                    return new MonS7DataBlockAddressPrototype(MonPrototypeSettings.DeepWithValidation);
                default:
                    throw new ArgumentOutOfRangeException(nameof(memoryType), memoryType, null);
            }
        }

        private void RemoveErrorAndRiseProperty(string propertyName)
        {
            // Clears any earlier error for the property, then notifies so bindings re-read its
            // value and error state.
            RemoveError(propertyName);
            this.RaisePropertyChanged(propertyName);
        }

        IMonDataAddressPrototype IMonDataAddressEditorViewModel.GetResult()
        {
            // Returns the latest Result, which may come from a pass that recorded errors.
            return Result;
        }
    }
}
