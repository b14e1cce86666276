// Stand-in for the maker's device library: SNMP devices.
using System.ComponentModel;
using Briretec.Mos.Core.DataAddress;
using Briretec.Mos.Core.Devices;
using Briretec.Mos.Core.Infrastructure.Validation;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.ObjectModel.Attributes;
using Briretec.Mos.Core.Validation;
using Briretec.Mos.Devices.Snmp.Addresses;

namespace Briretec.Mos.Devices.Snmp
{
    /// <summary>
    /// An SNMP agent polled with GET requests; addresses are read by <see cref="MonSnmpRequestDataAddressPrototype.Parse"/>.
    /// </summary>
    [DisplayName("SNMP Request Device")]
    public class MonSnmpRequestDevice : MonPrimaryDeviceBase, IMonCommonSnmpDevice
    {
        private string _host = "127.0.0.1";
        private int _port = 161;
        private MonSnmpVersion _version = MonSnmpVersion.V2;
        private string _community = "public";
        private int _requestTimeout = 1000;
        private int _pollingRate = 1000;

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

        [Category("SNMP")]
        [MonPropertyMetadata(Alias = "Version")]
        public MonSnmpVersion Version
        {
            get => _version;
            set => SetProperty(ref _version, value);
        }

        [Category("SNMP")]
        [MonPropertyMetadata(Alias = "Community")]
        public string Community
        {
            get => _community;
            set => SetProperty(ref _community, value);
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

        public override IMonDataAddressPrototype ParseAddress(string text, MonPrototypeSettings settings) =>
            MonSnmpRequestDataAddressPrototype.Parse(text, settings);
    }
}
