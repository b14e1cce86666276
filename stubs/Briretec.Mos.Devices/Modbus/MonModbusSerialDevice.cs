// Stand-in for the maker's device library: Modbus devices.
using System.ComponentModel;
using Briretec.Mos.Core.Infrastructure.Validation;
using Briretec.Mos.Core.ObjectModel.Attributes;
using Briretec.Mos.Core.Validation;
using Briretec.Mos.Devices.AbstractModbus;

namespace Briretec.Mos.Devices.Modbus
{
    /// <summary>
    /// A Modbus device on a serial line.
    /// </summary>
    [DisplayName("Modbus Serial Device")]
    public class MonModbusSerialDevice : MonModbusDeviceBase
    {
        private string _portName = "COM1";
        private int _baudRate = 9600;
        private int _dataBits = 8;
        private MonParity _parity;
        private MonStopBits _stopBits;
        private MonModbusSerialTransmissionMode _transmissionMode = MonModbusSerialTransmissionMode.RTU;

        [Category("Connection")]
        [MonPropertyMetadata(Alias = "Serial Port")]
        [MonBlankValidation]
        public string PortName
        {
            get => _portName;
            set
            {
                MonPropertyValidation.Validate(this, nameof(PortName), value);
                SetProperty(ref _portName, value);
            }
        }

        [Category("Connection")]
        [MonPropertyMetadata(Alias = "Baud Rate")]
        [MonRangeValidation(50, 4000000)]
        public int BaudRate
        {
            get => _baudRate;
            set
            {
                MonPropertyValidation.Validate(this, nameof(BaudRate), value);
                SetProperty(ref _baudRate, value);
            }
        }

        [Category("Connection")]
        [MonPropertyMetadata(Alias = "Data Bits")]
        [MonRangeValidation(5, 8)]
        public int DataBits
        {
            get => _dataBits;
            set
            {
                MonPropertyValidation.Validate(this, nameof(DataBits), value);
                SetProperty(ref _dataBits, value);
            }
        }

        [Category("Connection")]
        [MonPropertyMetadata]
        public MonParity Parity
        {
            get => _parity;
            set => SetProperty(ref _parity, value);
        }

        [Category("Connection")]
        [MonPropertyMetadata(Alias = "Stop Bits")]
        public MonStopBits StopBits
        {
            get => _stopBits;
            set => SetProperty(ref _stopBits, value);
        }

        [Category("Connection")]
        [MonPropertyMetadata(Alias = "Transmission Mode")]
        public MonModbusSerialTransmissionMode TransmissionMode
        {
            get => _transmissionMode;
            set => SetProperty(ref _transmissionMode, value);
        }
    }
}
