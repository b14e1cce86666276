// Stand-in for the maker's device library: OPC UA client devices.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Briretec.Mos.Core.DataAddress;
using Briretec.Mos.Core.Devices;
using Briretec.Mos.Core.Infrastructure.Validation;
using Briretec.Mos.Core.Json;
using Briretec.Mos.Core.Metadata;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.ObjectModel.Attributes;
using Briretec.Mos.Core.OpcUa;
using Briretec.Mos.Core.Security;
using Briretec.Mos.Core.Validation;
using Briretec.Mos.Devices.OpcUaClient.Addresses;
using Briretec.Mos.Stores.Common;
using Newtonsoft.Json;

namespace Briretec.Mos.Devices.OpcUaClient
{
    /// <summary>
    /// A connection to an OPC UA server: endpoint, security, session and subscription settings and the
    /// server certificates (JSON "Certificates"). Addresses are read by <see cref="MonOpcUaClientDataAddressPrototype.Parse"/>.
    /// </summary>
    [DisplayName("OPC UA Client")]
    public class MonOpcUaClientPrimaryDevice : MonPrimaryDeviceBase, IMonCommonOpcUaClientPrimaryDevice
    {
        /// <summary>Endpoint a new device (and the OPC UA import) starts with.</summary>
        public const string DEFAULT_ENDPOINT_URL = "opc.tcp://localhost:4840";

        private readonly MonChildCollection<MonThumbprintId, MonX509Certificate> _certificates;
        private EventHandler<IMonCollectionChangedArgs<MonX509Certificate>> _certificatesChanged;
        private string _endpointUrl = DEFAULT_ENDPOINT_URL;
        private MonOpcUaClientSecurityPolicy _securityPolicy;
        private MonOpcUaClientSecurityPolicyMode _securityPolicyMode;
        private MonOpcUaClientAuthMode _authMode;
        private string _username;
        private string _password;
        private MonX509Bundle _securityCertificate;
        private MonSslVerificationMode _certificateVerificationMode = MonSslVerificationMode.ThumbPrint;
        private int _requestTimeout = 10000;
        private int _sessionTimeout = 60000;
        private MonOpcUaClientUpdateMode _updateMode;
        private int _publishingInterval = 1000;
        private int _samplingInterval = 500;
        private MonOpcUaClientDataChangeTrigger _dataChangeTrigger = MonOpcUaClientDataChangeTrigger.StatusValue;
        private MonOpcUaClientDeadbandType _deadbandType;
        private double _deadband;
        private MonOpcUaClientTimestampSettings _timestampSettings;

        public MonOpcUaClientPrimaryDevice()
        {
            _certificates = new MonChildCollection<MonThumbprintId, MonX509Certificate>(this, e => _certificatesChanged?.Invoke(this, e));
        }

        [Category("Connection")]
        [MonPropertyMetadata(Alias = "Endpoint URL")]
        [MonBlankValidation]
        public string EndpointUrl
        {
            get => _endpointUrl;
            set
            {
                MonPropertyValidation.Validate(this, nameof(EndpointUrl), value);
                SetProperty(ref _endpointUrl, value);
            }
        }

        [Category("Connection")]
        [MonPropertyMetadata(Alias = "Request Timeout (ms)")]
        [MonRangeValidation(100, 3600000)]
        public int RequestTimeout
        {
            get => _requestTimeout;
            set
            {
                MonPropertyValidation.Validate(this, nameof(RequestTimeout), value);
                SetProperty(ref _requestTimeout, value);
            }
        }

        [Category("Connection")]
        [MonPropertyMetadata(Alias = "Session Timeout (ms)")]
        [MonRangeValidation(1000, 3600000)]
        public int SessionTimeout
        {
            get => _sessionTimeout;
            set
            {
                MonPropertyValidation.Validate(this, nameof(SessionTimeout), value);
                SetProperty(ref _sessionTimeout, value);
            }
        }

        [Category("Security")]
        [MonPropertyMetadata(Alias = "Security Policy")]
        public MonOpcUaClientSecurityPolicy SecurityPolicy
        {
            get => _securityPolicy;
            set => SetProperty(ref _securityPolicy, value);
        }

        /// <summary>Also the anchor of the "Pull server cert" button in the property viewer.</summary>
        [Category("Security")]
        [MonPropertyMetadata(Alias = "Security Mode")]
        public MonOpcUaClientSecurityPolicyMode SecurityPolicyMode
        {
            get => _securityPolicyMode;
            set => SetProperty(ref _securityPolicyMode, value);
        }

        [Category("Security")]
        [MonPropertyMetadata(MonGuiEditorOptions.CustomEditor, Alias = "Client Certificate")]
        public MonX509Bundle SecurityCertificate
        {
            get => _securityCertificate;
            set => SetProperty(ref _securityCertificate, value);
        }

        [Category("Authentication")]
        [MonPropertyMetadata(Alias = "Authentication")]
        public MonOpcUaClientAuthMode AuthMode
        {
            get => _authMode;
            set => SetProperty(ref _authMode, value);
        }

        [Category("Authentication")]
        [MonPropertyMetadata(Alias = "User Name")]
        public string Username
        {
            get => _username;
            set => SetProperty(ref _username, value);
        }

        [Category("Authentication")]
        [MonPropertyMetadata(MonGuiEditorOptions.CustomEditor)]
        [JsonConverter(typeof(MonXorEncryptJsonConverter))]
        public string Password
        {
            get => _password;
            set => SetProperty(ref _password, value);
        }

        [Category("Subscription")]
        [MonPropertyMetadata(Alias = "Update Mode")]
        public MonOpcUaClientUpdateMode UpdateMode
        {
            get => _updateMode;
            set => SetProperty(ref _updateMode, value);
        }

        [Category("Subscription")]
        [MonPropertyMetadata(Alias = "Publishing Interval (ms)")]
        [MonRangeValidation(10, 3600000)]
        public int PublishingInterval
        {
            get => _publishingInterval;
            set
            {
                MonPropertyValidation.Validate(this, nameof(PublishingInterval), value);
                SetProperty(ref _publishingInterval, value);
            }
        }

        [Category("Subscription")]
        [MonPropertyMetadata(Alias = "Sampling Interval (ms)")]
        [MonRangeValidation(0, 3600000)]
        public int SamplingInterval
        {
            get => _samplingInterval;
            set
            {
                MonPropertyValidation.Validate(this, nameof(SamplingInterval), value);
                SetProperty(ref _samplingInterval, value);
            }
        }

        [Category("Subscription")]
        [MonPropertyMetadata(Alias = "Data Change Trigger")]
        public MonOpcUaClientDataChangeTrigger DataChangeTrigger
        {
            get => _dataChangeTrigger;
            set => SetProperty(ref _dataChangeTrigger, value);
        }

        [Category("Subscription")]
        [MonPropertyMetadata(Alias = "Deadband Type")]
        public MonOpcUaClientDeadbandType DeadbandType
        {
            get => _deadbandType;
            set => SetProperty(ref _deadbandType, value);
        }

        [Category("Subscription")]
        [MonPropertyMetadata(Alias = "Deadband")]
        [MonRangeValidation(0, double.MaxValue)]
        public double Deadband
        {
            get => _deadband;
            set
            {
                MonPropertyValidation.Validate(this, nameof(Deadband), value);
                SetProperty(ref _deadband, value);
            }
        }

        [Category("Subscription")]
        [MonPropertyMetadata(Alias = "Timestamp")]
        public MonOpcUaClientTimestampSettings TimestampSettings
        {
            get => _timestampSettings;
            set => SetProperty(ref _timestampSettings, value);
        }

        /// <summary>The server certificates; declared first, the list takes the star row of the Certificates page.</summary>
        [JsonIgnore]
        [Category("Certificates")]
        [MonPropertyMetadata(MonGuiEditorOptions.CustomEditor)]
        public IEnumerable<MonX509Certificate> Certificates => _certificates;

        /// <summary>How the server's certificate is checked: against the trusted <see cref="Certificates"/> (ThumbPrint) or not at all.</summary>
        [Category("Certificates")]
        [MonPropertyMetadata(Alias = "Verification")]
        public MonSslVerificationMode CertificateVerificationMode
        {
            get => _certificateVerificationMode;
            set => SetProperty(ref _certificateVerificationMode, value);
        }

        [JsonProperty("Certificates")]
        private MonX509Certificate[] CertificatesJson
        {
            get => _certificates.ToArray();
            set
            {
                _certificates.Clear();
                _certificates.InsertRange(0, value ?? Array.Empty<MonX509Certificate>());
            }
        }

        event EventHandler<IMonCollectionChangedArgs<MonX509Certificate>> IMonHierarchicalNode<MonX509Certificate>.ChildItemsChanged
        {
            add => _certificatesChanged += value;
            remove => _certificatesChanged -= value;
        }

        MonChildCollection<MonThumbprintId, MonX509Certificate> IMonHierarchicalNodeInternal<MonThumbprintId, MonX509Certificate>.Collection => _certificates;

        public void AddCertificate(X509Certificate2 certificate, bool trusted) =>
            _certificates.Add(new MonX509Certificate(certificate, trusted));

        public void AddCertificates(X509Certificate2[] certificates, bool[] trusted)
        {
            if (certificates.Length != trusted.Length) throw new ArgumentException("One trust flag per certificate is needed.", nameof(trusted));
            _certificates.InsertRange(_certificates.Count, certificates.Select((x, i) => new MonX509Certificate(x, trusted[i])).ToArray());
        }

        public void DeleteCertificates(IList<MonX509Certificate> certificates) => _certificates.RemoveItems(certificates);

        public void DeleteCertificates(int index, int count) => _certificates.RemoveSpan(index, count);

        public override IMonDataAddressPrototype ParseAddress(string text, MonPrototypeSettings settings) =>
            MonOpcUaClientDataAddressPrototype.Parse(text, settings);
    }
}
