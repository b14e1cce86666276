// Stand-in for the maker's device library: Modbus devices.
using System.ComponentModel;
using Briretec.Mos.Core.DataAddress;
using Briretec.Mos.Core.Devices;
using Briretec.Mos.Core.Infrastructure.Validation;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.ObjectModel.Attributes;
using Briretec.Mos.Core.Validation;
using Briretec.Mos.Devices.Modbus;
using Briretec.Mos.Devices.Modbus.Addresses;

namespace Briretec.Mos.Devices.AbstractModbus
{
    /// <summary>
    /// Settings shared by Modbus serial and TCP devices; addresses are read by <see cref="MonModbusDataAddressPrototype.Parse"/>.
    /// </summary>
    public abstract class MonModbusDeviceBase : MonPrimaryDeviceBase, IMonModbusDevice
    {
        private MonModbusOperationMode _operationMode;
        private int _slaveId = 1;
        private int _requestTimeout = 1000;
        private int _pollingRate = 1000;
        private MonPollingMode _pollingMode;
        private MonWriteMode _writeMode;
        private MonActionAfterCommLost _actionAfterCommLost;

        [Category("Modbus")]
        [MonPropertyMetadata(Alias = "Operation Mode")]
        public MonModbusOperationMode OperationMode
        {
            get => _operationMode;
            set => SetProperty(ref _operationMode, value);
        }

        [Category("Modbus")]
        [MonPropertyMetadata(Alias = "Slave ID")]
        [MonRangeValidation(0, 255)]
        public int SlaveId
        {
            get => _slaveId;
            set
            {
                MonPropertyValidation.Validate(this, nameof(SlaveId), value);
                SetProperty(ref _slaveId, value);
            }
        }

        [Category("Communication")]
        [MonPropertyMetadata(Alias = "Request Timeout (ms)")]
        [MonRangeValidation(1, 3600000)]
        public int RequestTimeout
        {
            get => _requestTimeout;
            set
            {
                MonPropertyValidation.Validate(this, nameof(RequestTimeout), value);
                SetProperty(ref _requestTimeout, value);
            }
        }

        [Category("Communication")]
        [MonPropertyMetadata(Alias = "Polling Rate (ms)")]
        [MonRangeValidation(1, 3600000)]
        public int PollingRate
        {
            get => _pollingRate;
            set
            {
                MonPropertyValidation.Validate(this, nameof(PollingRate), value);
                SetProperty(ref _pollingRate, value);
            }
        }

        [Category("Communication")]
        [MonPropertyMetadata(Alias = "Polling Mode")]
        public MonPollingMode PollingMode
        {
            get => _pollingMode;
            set => SetProperty(ref _pollingMode, value);
        }

        [Category("Communication")]
        [MonPropertyMetadata(Alias = "Write Mode")]
        public MonWriteMode WriteMode
        {
            get => _writeMode;
            set => SetProperty(ref _writeMode, value);
        }

        [Category("Communication")]
        [MonPropertyMetadata(Alias = "After Communication Lost")]
        public MonActionAfterCommLost ActionAfterCommLost
        {
            get => _actionAfterCommLost;
            set => SetProperty(ref _actionAfterCommLost, value);
        }

        public override IMonDataAddressPrototype ParseAddress(string text, MonPrototypeSettings settings) =>
            MonModbusDataAddressPrototype.Parse(text, settings);
    }
}
