// Stand-in for the maker's core library: a certificate trusted or rejected by its owner.
using System;
using System.Security.Cryptography.X509Certificates;
using Briretec.Mos.Core.ObjectModel;
using Newtonsoft.Json;

namespace Briretec.Mos.Core.OpcUa
{
    /// <summary>
    /// A certificate of the other side held by an <see cref="IMonX509CertificateOwner"/>, kept as
    /// its DER bytes and keyed by its thumbprint. <see cref="IsTrusted"/> is tracked.
    /// </summary>
    public class MonX509Certificate : MonTrackingObject, IMonSummaryTrackingObject, IMonUniqueObject<MonThumbprintId>
    {
        private bool _isTrusted;

        [JsonConstructor]
        private MonX509Certificate(byte[] rawData, bool isTrusted)
        {
            RawData = rawData ?? throw new ArgumentNullException(nameof(rawData));
            _isTrusted = isTrusted;
            using var certificate = X509CertificateLoader.LoadCertificate(rawData);
            Thumbprint = certificate.Thumbprint;
            Name = certificate.GetNameInfo(X509NameType.SimpleName, false);
        }

        public MonX509Certificate(X509Certificate2 certificate, bool isTrusted)
            : this((certificate ?? throw new ArgumentNullException(nameof(certificate))).RawData, isTrusted)
        {
        }

        public override MonObjectType ObjectType => MonObjectType.Item;

        /// <summary>
        /// DER bytes of the certificate.
        /// </summary>
        [JsonProperty]
        public byte[] RawData { get; }

        [JsonProperty]
        public bool IsTrusted
        {
            get => _isTrusted;
            set => SetProperty(ref _isTrusted, value);
        }

        /// <summary>
        /// SHA-1 thumbprint in upper-case hex.
        /// </summary>
        [JsonIgnore]
        public string Thumbprint { get; }

        /// <summary>
        /// Simple name of the subject (its common name).
        /// </summary>
        [JsonIgnore]
        public string Name { get; }

        /// <summary>
        /// The thumbprint as id. Not settable.
        /// </summary>
        [JsonIgnore]
        public MonThumbprintId ID
        {
            get => new MonThumbprintId(Thumbprint);
            set => throw new NotSupportedException("The id of a certificate is its thumbprint.");
        }

        public override MonIdBase GetId() => ID;
    }
}
