// Stand-in for the maker's device library: Modbus devices.
using System.ComponentModel;
using Briretec.Mos.Core.Infrastructure.Validation;
using Briretec.Mos.Core.ObjectModel.Attributes;
using Briretec.Mos.Core.Validation;
using Briretec.Mos.Devices.AbstractModbus;

namespace Briretec.Mos.Devices.Modbus
{
    /// <summary>
    /// A Modbus device reached over Ethernet.
    /// </summary>
    [DisplayName("Modbus TCP Device")]
    public class MonModbusTcpDevice : MonModbusDeviceBase
    {
        private string _host = "127.0.0.1";
        private int _port = 502;
        private MonNetworkTransportType _transportType;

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
        [MonPropertyMetadata(Alias = "Transport")]
        public MonNetworkTransportType TransportType
        {
            get => _transportType;
            set => SetProperty(ref _transportType, value);
        }
    }
}
