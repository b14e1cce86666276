/*
 * Edits an SNMP request address made of an OID and a data type. Each property setter stores the
 * new value and then rebuilds a fresh validating prototype from both current values. The rebuild
 * records a validation error for each rejected property and publishes the new prototype as Result,
 * which the editor interface hands out through GetResult.
 */
using System.Collections.Generic;
using System.Linq;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Tags.Addresses.Utils;
using Briretec.Mos.Core.DataAddress;
using Briretec.Mos.Core.DataTypes;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Devices.Snmp.Addresses;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Tags.Addresses.ViewModel
{
    public class MonSnmpAddressEditorViewModel : MonViewModelBase<MonSnmpRequestDataAddressPrototype>, IMonDataAddressEditorViewModel
    {
        private MonDataType _dataType;
        private uint[] _oid;

        private MonSnmpRequestDataAddressPrototype _result;

        protected override void InitializeCore(MonSnmpRequestDataAddressPrototype model)
        {
            base.InitializeCore(model);

            // The fields are copied without validation here, so no errors are raised until the
            // first setter call; the shown address is the result until something is edited.
            _dataType = model.DataType;
            _oid = model.Oid;
            _result = model;
        }

        /// <summary>
        /// Rebuilt on every read: each registered data type becomes a combo box item labelled with
        /// its display string, and the list is sorted by that label.
        /// </summary>
        public List<MonComboBoxItemViewModel> SupportedDataTypes => MonDataType.DataTypes
            .Select(
                x =>
                    new MonComboBoxItemViewModel(
                        MonDataAddressEditorUtils.GetDisplayString(x.Value),
                        x.Value))
            .OrderBy(x => x.DisplayText).ToList();

        public MonDataType DataType
        {
            get => _dataType;
            // The setter raises no change notification itself; AssignProperties either raises
            // DataType's change or records its error.
            set
            {
                _dataType = value;
                AssignProperties(Oid, value);
            }
        }

        public uint[] Oid
        {
            get => _oid;
            set
            {
                _oid = value;
                AssignProperties(value, DataType);
            }
        }

        public MonSnmpRequestDataAddressPrototype Result
        {
            get => _result;
            private set => this.RaiseAndSetIfChanged(ref _result, value);
        }

        /// <summary>
        /// The two assignments are tried separately, so a rejected OID still lets the data type be
        /// checked, and each success clears that property's earlier error.
        /// </summary>
        public void AssignProperties(uint[] oid, MonDataType dataType)
        {
            var temp = new MonSnmpRequestDataAddressPrototype(MonPrototypeSettings.DeepWithValidation);

            try
            {
                temp.Oid = oid;
                RemoveErrorAndRiseProperty(nameof(Oid));
            }
            catch (Core.Validation.MonValidationException exception)
            {
                // The error is filed under the property named in the exception, and that same
                // property is the one the UI is then told has changed.
                AddError(exception.PropertyInfo.Name, exception.Message, true);
                this.RaisePropertyChanged(exception.PropertyInfo.Name);
            }

            try
            {
                temp.DataType = dataType;
                RemoveErrorAndRiseProperty(nameof(DataType));
            }
            catch (Core.Validation.MonValidationException exception)
            {
                AddError(exception.PropertyInfo.Name, exception.Message, true);
                this.RaisePropertyChanged(exception.PropertyInfo.Name);
            }

            // Result is replaced on every call, even when an assignment threw, so it can hold a
            // prototype whose rejected property was not set by this call.
            Result = temp;
        }

        private void RemoveErrorAndRiseProperty(string propertyName)
        {
            RemoveError(propertyName);
            this.RaisePropertyChanged(propertyName);
        }

        IMonDataAddressPrototype IMonDataAddressEditorViewModel.GetResult()
        {
            return Result;
        }
    }
}
