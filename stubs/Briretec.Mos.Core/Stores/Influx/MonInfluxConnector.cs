// Stand-in for the maker's store library: Influx connectors.
using System.ComponentModel;
using Briretec.Mos.Core.DataAddress;
using Briretec.Mos.Core.Devices.SubDevice;
using Briretec.Mos.Core.Infrastructure.Validation;
using Briretec.Mos.Core.Json;
using Briretec.Mos.Core.Metadata;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.ObjectModel.Attributes;
using Briretec.Mos.Core.Security;
using Briretec.Mos.Core.Validation;
using Briretec.Mos.Stores.Influx.DataAddresses;
using Newtonsoft.Json;

namespace Briretec.Mos.Stores.Influx
{
    /// <summary>
    /// Sub-device of an InfluxDB 2.x channel: runs its Flux query periodically; its tags address
    /// fields of the result by tag set. A token or CA certificate set here replaces the channel's.
    /// </summary>
    [DisplayName("Influx Connector")]
    public class MonInfluxConnector : MonSubDeviceBase, IMonInfluxConnector
    {
        private int _pollingInterval = 10000;
        private string _queryTemplate = "from(bucket: \"mos\")\n  |> range(start: -5m)\n  |> last()";
        private string _password = string.Empty;
        private MonX509Bundle _customCaCertificate;

        [Category("Connector")]
        [MonSubCategory("Main")]
        [DisplayName("Polling Interval (ms)")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        [MonRangeValidation(100, 86400000)]
        public int PollingInterval
        {
            get => _pollingInterval;
            set
            {
                MonPropertyValidation.Validate(this, nameof(PollingInterval), value);
                SetProperty(ref _pollingInterval, value);
            }
        }

        [Category("Connector")]
        [DisplayName("Query")]
        [MonPropertyMetadata(MonGuiEditorOptions.CustomEditor)]
        public string QueryTemplate
        {
            get => _queryTemplate;
            set => SetProperty(ref _queryTemplate, value ?? string.Empty);
        }

        /// <summary>API token; empty to use the channel's.</summary>
        [Category("Security")]
        [DisplayName("Token")]
        [MonPropertyMetadata(MonGuiEditorOptions.CustomEditor)]
        [JsonConverter(typeof(MonXorEncryptJsonConverter))]
        public string Password
        {
            get => _password;
            set => SetProperty(ref _password, value ?? string.Empty);
        }

        [Category("Security")]
        [DisplayName("Custom CA Certificate")]
        [MonPropertyMetadata(MonGuiEditorOptions.CustomEditor)]
        public MonX509Bundle CustomCaCertificate
        {
            get => _customCaCertificate;
            set => SetProperty(ref _customCaCertificate, value);
        }

        public override IMonDataAddressPrototype ParseAddress(string text, MonPrototypeSettings settings) =>
            MonInfluxConnectorTagAddressPrototype.Parse(text, settings);
    }
}
