// Stand-in for the maker's store library: connector channels.
using System;
using System.ComponentModel;
using Briretec.Mos.Core.Infrastructure.Validation;
using Briretec.Mos.Core.Metadata;
using Briretec.Mos.Core.ObjectModel.Attributes;
using Briretec.Mos.Core.Validation;
using Briretec.Mos.Stores.Influx;
using Briretec.Mos.Stores.Rest.Url;
using Newtonsoft.Json;

namespace Briretec.Mos.Stores.DataConnectors
{
    /// <summary>
    /// Channel to an InfluxDB 2.x server (URL, organization, API token as secret); its Influx
    /// connectors run the queries.
    /// </summary>
    [DisplayName("InfluxDB 2.x Channel")]
    public class MonInflux2XChannel : MonDatabaseChannelBase
    {
        private string _url = "http://localhost:8086";
        private string _organization = "mos";

        [JsonIgnore]
        public override MonConnectorType ConnectorType => MonConnectorType.Influx2X;

        public override Type[] SubDeviceTypes => new[] { typeof(MonInfluxConnector) };

        [Category("Connection")]
        [DisplayName("URL")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        public string Url
        {
            get => _url;
            set
            {
                if (MonRestUrl.GetBaseUrlError(value) is { } error)
                    throw new MonValidationException(GetType().GetProperty(nameof(Url)), error);
                SetProperty(ref _url, value);
            }
        }

        [Category("Connection")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        [MonBlankValidation]
        public string Organization
        {
            get => _organization;
            set
            {
                MonPropertyValidation.Validate(this, nameof(Organization), value);
                SetProperty(ref _organization, value);
            }
        }
    }
}
