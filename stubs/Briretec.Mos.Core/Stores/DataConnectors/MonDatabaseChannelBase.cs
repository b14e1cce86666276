// Stand-in for the maker's store library: connector channels.
using System.ComponentModel;
using Briretec.Mos.Core.Json;
using Briretec.Mos.Core.Metadata;
using Briretec.Mos.Core.ObjectModel.Attributes;
using Briretec.Mos.Core.Security;
using Briretec.Mos.Stores.Common;
using Newtonsoft.Json;

namespace Briretec.Mos.Stores.DataConnectors
{
    /// <summary>
    /// Base of the channels to a database server: secret (kept obfuscated in the
    /// configuration) and the check of the server certificate.
    /// </summary>
    public abstract class MonDatabaseChannelBase : MonConnectorChannelBase, IMonDatabaseChannel
    {
        private string _password = string.Empty;
        private MonSslVerificationMode _sslVerificationMode = MonSslVerificationMode.VerifyByOs;
        private MonX509Bundle _customCaCertificate;

        [Category("Connection")]
        [DisplayName("Secret")]
        [MonPropertyMetadata(MonGuiEditorOptions.CustomEditor)]
        [JsonConverter(typeof(MonXorEncryptJsonConverter))]
        public string Password
        {
            get => _password;
            set => SetProperty(ref _password, value ?? string.Empty);
        }

        [Category("Security")]
        [DisplayName("Certificate Verification")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        public MonSslVerificationMode SslVerificationMode
        {
            get => _sslVerificationMode;
            set => SetProperty(ref _sslVerificationMode, value);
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
