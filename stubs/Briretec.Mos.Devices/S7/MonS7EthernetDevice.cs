// Stand-in for the maker's device library: S7 devices.
using System.ComponentModel;
using Briretec.Mos.Core.DataAddress;
using Briretec.Mos.Core.Devices;
using Briretec.Mos.Core.Infrastructure.Validation;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.ObjectModel.Attributes;
using Briretec.Mos.Core.Validation;
using Briretec.Mos.Devices.S7.Addresses;

namespace Briretec.Mos.Devices.S7
{
    /// <summary>
    /// An S7 controller reached over Ethernet (ISO on TCP); addresses are read by <see cref="MonS7DataAddressPrototype.Parse"/>.
    /// </summary>
    [DisplayName("S7 Ethernet Device")]
    public class MonS7EthernetDevice : MonPrimaryDeviceBase, IMonS7PrimaryDevice
    {
        private string _host = "192.168.0.1";
        private int _port = 102;
        private int _rack;
        private int _slot = 1;
        private MonS7ConnectionType _connectionType = MonS7ConnectionType.PG;
        private MonS7PduSizes _pduSize = MonS7PduSizes.PduSize480;
        private int _requestTimeout = 1000;
        private int _pollingRate = 1000;
        private MonActionAfterCommLost _actionAfterCommLost;

        [Category("Connection")]
        [MonPropertyMetadata(Alias = "Host")]
        [MonBlankValidation]
        public string Host
        {
            get => _host;
            set
            {
                MonPropertyValidation.Validate(this, nameof(Host), value);
                SetProperty(ref _host, value);
            }
        }

        [Category("Connection")]
        [MonPropertyMetadata(Alias = "Port")]
        [MonRangeValidation(1, 65535)]
        public int Port
        {
            get => _port;
            set
            {
                MonPropertyValidation.Validate(this, nameof(Port), value);
                SetProperty(ref _port, value);
            }
        }

        [Category("Connection")]
        [MonPropertyMetadata(Alias = "Rack")]
        [MonRangeValidation(0, 7)]
        public int Rack
        {
            get => _rack;
            set
            {
                MonPropertyValidation.Validate(this, nameof(Rack), value);
                SetProperty(ref _rack, value);
            }
        }

        [Category("Connection")]
        [MonPropertyMetadata(Alias = "Slot")]
        [MonRangeValidation(0, 31)]
        public int Slot
        {
            get => _slot;
            set
            {
                MonPropertyValidation.Validate(this, nameof(Slot), value);
                SetProperty(ref _slot, value);
            }
        }

        [Category("Connection")]
        [MonPropertyMetadata(Alias = "Connection Type")]
        public MonS7ConnectionType ConnectionType
        {
            get => _connectionType;
            set => SetProperty(ref _connectionType, value);
        }

        [Category("Connection")]
        [MonPropertyMetadata(Alias = "PDU Size")]
        public MonS7PduSizes PduSize
        {
            get => _pduSize;
            set => SetProperty(ref _pduSize, value);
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
        [MonPropertyMetadata(Alias = "After Communication Lost")]
        public MonActionAfterCommLost ActionAfterCommLost
        {
            get => _actionAfterCommLost;
            set => SetProperty(ref _actionAfterCommLost, value);
        }

        public override IMonDataAddressPrototype ParseAddress(string text, MonPrototypeSettings settings) =>
            MonS7DataAddressPrototype.Parse(text, settings);
    }
}
