// Stand-in for the maker's store library: connector requesters.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Briretec.Mos.Core.DataAddress;
using Briretec.Mos.Core.Devices.SubDevice;
using Briretec.Mos.Core.Infrastructure.Validation;
using Briretec.Mos.Core.Metadata;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.ObjectModel.Attributes;
using Briretec.Mos.Core.Validation;
using Briretec.Mos.Stores.DataConnectors.Addresses;
using Newtonsoft.Json;

namespace Briretec.Mos.Stores.DataConnectors
{
    /// <summary>
    /// Base of the requesters: polling interval, optional Scriban query template, where values'
    /// timestamps and statuses come from. Tags linked to a requester have connector addresses of
    /// the kinds its channel supports (<see cref="ParseAddress"/>).
    /// </summary>
    public abstract class MonRequesterBase : MonSubDeviceBase, IMonAbstractRequester
    {
        private int _pollingInterval = 1000;
        private string _template = string.Empty;
        private string _timestampTimeZone = "Etc/UTC";
        private MonTimestampOptions _timestampOptions;
        private MonTimestampUsage _timestampUsage;
        private MonStatusUsage _statusUsage = MonStatusUsage.Default;

        protected MonRequesterBase(MonTimestampOptions timestampOptions)
        {
            _timestampOptions = timestampOptions;
        }

        [JsonIgnore]
        public abstract MonConnectorType ConnectorType { get; }

        [Category("Request")]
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

        [Category("Template")]
        [MonPropertyMetadata(MonGuiEditorOptions.CustomEditor)]
        public string Template
        {
            get => _template;
            set => SetProperty(ref _template, value ?? string.Empty);
        }

        [Category("Timestamps")]
        [DisplayName("Timestamp Source")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        public MonTimestampUsage TimestampUsage
        {
            get => _timestampUsage;
            set => SetProperty(ref _timestampUsage, value);
        }

        [Category("Timestamps")]
        [DisplayName("Timestamp Format")]
        [MonPropertyMetadata(MonGuiEditorOptions.CustomEditor)]
        public MonTimestampOptions TimestampOptions
        {
            get => _timestampOptions;
            set => SetProperty(ref _timestampOptions, value);
        }

        [Category("Timestamps")]
        [DisplayName("Time Zone")]
        [MonPropertyMetadata(MonGuiEditorOptions.CustomEditor)]
        public string TimestampTimeZone
        {
            get => _timestampTimeZone;
            set => SetProperty(ref _timestampTimeZone, value);
        }

        [Category("Timestamps")]
        [DisplayName("Status Source")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        public MonStatusUsage StatusUsage
        {
            get => _statusUsage;
            set => SetProperty(ref _statusUsage, value);
        }

        /// <summary>Request parameters; none for the kinds that send none.</summary>
        [JsonIgnore]
        public virtual IReadOnlyList<IMonRestParameter> Parameters => Array.Empty<IMonRestParameter>();

        /// <summary>XML namespaces of XPath addresses; none for the kinds that read no XML.</summary>
        [JsonIgnore]
        public virtual IReadOnlyList<IMonNsTableItem> NsTable => Array.Empty<IMonNsTableItem>();

        public bool IsCustomTemplate() => !string.IsNullOrWhiteSpace(Template);

        public override IMonDataAddressPrototype ParseAddress(string text, MonPrototypeSettings settings) =>
            MonConnectorAddressFactory.Parse(text, ConnectorType, settings);
    }
}
