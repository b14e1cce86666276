/*
 * Holds the connection, security and browse settings of an OPC UA import profile, which is
 * serialized with Json.NET. MonOpcUaImportProfiles wraps an array of these profiles as a single
 * serializable object.
 */
using Briretec.Mos.Core.Json;
using Briretec.Mos.Devices.OpcUaClient;
using Newtonsoft.Json;

namespace Briretec.Mos.Administrator.Mvvm.OpcUaImport.Model
{
    public sealed class MonOpcUaImportProfile
    {
        public string EndpointUrl { get; set; } = MonOpcUaClientPrimaryDevice.DEFAULT_ENDPOINT_URL;

        public MonOpcUaClientAuthMode AuthMode { get; set; }

        public string Username { get; set; } = "admin";

        /// <summary>
        /// This value passes through MonXorEncryptJsonConverter whenever the profile is serialized
        /// or deserialized.
        /// </summary>
        [JsonConverter(typeof(MonXorEncryptJsonConverter))]
        public string Password { get; set; } = "";

        public MonOpcUaClientSecurityPolicy SecurityPolicy { get; set; }

        public MonOpcUaClientSecurityPolicyMode SecurityMode { get; set; }

        public string SslFile { get; set; } = string.Empty;

        /// <summary>
        /// The SSL password is handled by the same converter as Password, and its default is empty.
        /// </summary>
        [JsonConverter(typeof(MonXorEncryptJsonConverter))]
        public string SslPassword { get; set; } = string.Empty;

        public int MaxReferencesToReturn { get; set; }

        public int OperationTimeout { get; set; } = 30000;

        /// <summary>
        /// Both browse options are on by default, while MaxReferencesToReturn stays at zero unless
        /// it is set.
        /// </summary>
        public bool BrowseChildItemsOfVariable { get; set; } = true;

        public bool ImportUnsupportedTypes { get; set; } = true;
    }

    public sealed class MonOpcUaImportProfiles
    {
        public MonOpcUaImportProfile[] Profiles { get; set; }
    }
}
