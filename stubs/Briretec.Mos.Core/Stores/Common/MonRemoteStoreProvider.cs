// Stand-in for the maker's store library: stores on a database server.
using System.ComponentModel;
using Briretec.Mos.Core.Infrastructure.Validation;
using Briretec.Mos.Core.Json;
using Briretec.Mos.Core.Metadata;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.ObjectModel.Attributes;
using Briretec.Mos.Core.Security;
using Briretec.Mos.Core.Stores;
using Briretec.Mos.Core.Validation;
using Newtonsoft.Json;

namespace Briretec.Mos.Stores.Common
{
    /// <summary>
    /// Connection settings shared by the database stores: server, database, credentials and the
    /// check of the server certificate. The password is kept obfuscated in the configuration.
    /// </summary>
    public abstract class MonRemoteStoreProvider : MonStoreProviderBase, IMonRemoteStoreProvider, IMonCommonSecurityPlugin
    {
        private string _host = "localhost";
        private int _port;
        private string _database = "mos";
        private string _username = string.Empty;
        private string _password = string.Empty;
        private bool _useSsl;
        private MonSslVerificationMode _sslVerificationMode = MonSslVerificationMode.VerifyByOs;
        private string _thumbprint = string.Empty;
        private MonX509Bundle _customCaCertificate;

        /// <param name="defaultPort">The usual port of the database server.</param>
        protected MonRemoteStoreProvider(MonTextId id, int defaultPort) : base(id)
        {
            _port = defaultPort;
        }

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
            set => SetProperty(ref _username, value);
        }

        [Category("Connection")]
        [MonPropertyMetadata(MonGuiEditorOptions.CustomEditor)]
        [JsonConverter(typeof(MonXorEncryptJsonConverter))]
        public string Password
        {
            get => _password;
            set => SetProperty(ref _password, value);
        }

        [Category("Security")]
        [DisplayName("Use SSL/TLS")]
        [MonPropertyMetadata(MonGuiEditorOptions.CheckBox)]
        public bool UseSsl
        {
            get => _useSsl;
            set => SetProperty(ref _useSsl, value);
        }

        [Category("Security")]
        [DisplayName("Certificate Verification")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        public MonSslVerificationMode SslVerificationMode
        {
            get => _sslVerificationMode;
            set => SetProperty(ref _sslVerificationMode, value);
        }

        /// <summary>
        /// SHA-1 thumbprint the server certificate must have (MonSslVerificationMode.ThumbPrint).
        /// </summary>
        [Category("Security")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        public string Thumbprint
        {
            get => _thumbprint;
            set => SetProperty(ref _thumbprint, value);
        }

        [Category("Security")]
        [DisplayName("Custom CA Certificate")]
        [MonPropertyMetadata(MonGuiEditorOptions.CustomEditor)]
        public MonX509Bundle CustomCaCertificate
        {
            get => _customCaCertificate;
            set => SetProperty(ref _customCaCertificate, value);
        }
    }
}
