// Stand-in for the maker's store library: connector channels.
using System;
using System.ComponentModel;
using Briretec.Mos.Core.Infrastructure.Validation;
using Briretec.Mos.Core.Metadata;
using Briretec.Mos.Core.ObjectModel.Attributes;
using Briretec.Mos.Core.Validation;
using Newtonsoft.Json;

namespace Briretec.Mos.Stores.DataConnectors
{
    /// <summary>
    /// Channel to a PostgreSQL server. <see cref="TimestampOptions"/> is how its requesters pass
    /// timestamps in queries unless a requester says otherwise.
    /// </summary>
    [DisplayName("PostgreSQL Channel")]
    public class MonPostgresChannel : MonDatabaseChannelBase
    {
        private string _host = "localhost";
        private int _port = 5432;
        private string _database = "postgres";
        private string _username = "postgres";
        private MonTimestampOptions _timestampOptions = MonTimestampOptions.AsTimestamp;

        [JsonIgnore]
        public override MonConnectorType ConnectorType => MonConnectorType.Postgres;

        public override Type[] SubDeviceTypes => new[] { typeof(MonPostgresRequester) };

        [Category("Connection")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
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
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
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
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        [MonBlankValidation]
        public string Database
        {
            get => _database;
            set
            {
                MonPropertyValidation.Validate(this, nameof(Database), value);
                SetProperty(ref _database, value);
            }
        }

        [Category("Connection")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        public string Username
        {
            get => _username;
            set => SetProperty(ref _username, value ?? string.Empty);
        }

        [Category("Queries")]
        [DisplayName("Timestamp Options")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        public MonTimestampOptions TimestampOptions
        {
            get => _timestampOptions;
            set => SetProperty(ref _timestampOptions, value);
        }
    }
}
