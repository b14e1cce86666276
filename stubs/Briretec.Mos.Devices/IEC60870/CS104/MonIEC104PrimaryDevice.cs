// Stand-in for the maker's device library: IEC 60870-5-104 devices.
using System.ComponentModel;
using Briretec.Mos.Core.DataAddress;
using Briretec.Mos.Core.Devices;
using Briretec.Mos.Core.Infrastructure.Validation;
using Briretec.Mos.Core.Metadata;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.ObjectModel.Attributes;
using Briretec.Mos.Core.Security;
using Briretec.Mos.Core.Validation;
using Briretec.Mos.Devices.IEC60870.Addresses;

namespace Briretec.Mos.Devices.IEC60870.CS104
{
    /// <summary>
    /// An IEC 60870-5-104 station reached over TCP/IP (optionally TLS); addresses are read by
    /// <see cref="MonIEC60870DataAddressPrototype.Parse"/>.
    /// </summary>
    [DisplayName("IEC 60870-5-104 Device")]
    public class MonIEC104PrimaryDevice : MonPrimaryDeviceBase, IMonCommonIEC104PrimaryDevice
    {
        private string _host = "127.0.0.1";
        private int _port = 2404;
        private int _commonAddress = 1;
        private MonSizeOfIOA _sizeOfIoa = MonSizeOfIOA.ThreeOctets;
        private MonSizeOfCOT _sizeOfCot = MonSizeOfCOT.TwoOctets;
        private MonSizeOfCA _sizeOfCa = MonSizeOfCA.TwoOctets;
        private MonIEC60870Initialization _initialization = MonIEC60870Initialization.ConnectReconnect;
        private MonIEC60870Schedule _schedule;
        private int _interrogationPeriod = 60;
        private string _deviceTimeZone = "LOCAL_TZ";
        private bool _useTls;
        private MonX509Bundle _customCaCertificate;
        private MonX509Bundle _clientCertificate;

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

        [Category("Protocol")]
        [MonPropertyMetadata(Alias = "Common Address")]
        [MonRangeValidation(0, 65535)]
        public int CommonAddress
        {
            get => _commonAddress;
            set
            {
                MonPropertyValidation.Validate(this, nameof(CommonAddress), value);
                SetProperty(ref _commonAddress, value);
            }
        }

        [Category("Protocol")]
        [MonPropertyMetadata(Alias = "Size of IOA")]
        public MonSizeOfIOA SizeOfIOA
        {
            get => _sizeOfIoa;
            set => SetProperty(ref _sizeOfIoa, value);
        }

        [Category("Protocol")]
        [MonPropertyMetadata(Alias = "Size of COT")]
        public MonSizeOfCOT SizeOfCOT
        {
            get => _sizeOfCot;
            set => SetProperty(ref _sizeOfCot, value);
        }

        [Category("Protocol")]
        [MonPropertyMetadata(Alias = "Size of CA")]
        public MonSizeOfCA SizeOfCA
        {
            get => _sizeOfCa;
            set => SetProperty(ref _sizeOfCa, value);
        }

        [Category("Protocol")]
        [MonPropertyMetadata(MonGuiEditorOptions.CustomEditor, Alias = "Device Time Zone")]
        public string DeviceTimeZone
        {
            get => _deviceTimeZone;
            set => SetProperty(ref _deviceTimeZone, value);
        }

        [Category("Interrogation")]
        [MonPropertyMetadata(Alias = "General Interrogation")]
        public MonIEC60870Initialization Initialization
        {
            get => _initialization;
            set => SetProperty(ref _initialization, value);
        }

        [Category("Interrogation")]
        [MonPropertyMetadata(Alias = "Schedule")]
        public MonIEC60870Schedule Schedule
        {
            get => _schedule;
            set => SetProperty(ref _schedule, value);
        }

        [Category("Interrogation")]
        [MonPropertyMetadata(Alias = "Period (s)")]
        [MonRangeValidation(1, 86400)]
        public int InterrogationPeriod
        {
            get => _interrogationPeriod;
            set
            {
                MonPropertyValidation.Validate(this, nameof(InterrogationPeriod), value);
                SetProperty(ref _interrogationPeriod, value);
            }
        }

        [Category("Security")]
        [MonPropertyMetadata(MonGuiEditorOptions.CheckBox, Alias = "Use TLS")]
        public bool UseTls
        {
            get => _useTls;
            set => SetProperty(ref _useTls, value);
        }

        [Category("Security")]
        [MonPropertyMetadata(MonGuiEditorOptions.CustomEditor, Alias = "Custom CA Certificate")]
        public MonX509Bundle CustomCaCertificate
        {
            get => _customCaCertificate;
            set => SetProperty(ref _customCaCertificate, value);
        }

        [Category("Security")]
        [MonPropertyMetadata(MonGuiEditorOptions.CustomEditor, Alias = "Client Certificate")]
        public MonX509Bundle ClientCertificate
        {
            get => _clientCertificate;
            set => SetProperty(ref _clientCertificate, value);
        }

        public override IMonDataAddressPrototype ParseAddress(string text, MonPrototypeSettings settings) =>
            MonIEC60870DataAddressPrototype.Parse(text, settings);
    }
}
