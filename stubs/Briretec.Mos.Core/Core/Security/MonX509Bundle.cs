// Stand-in for the maker's core library: a certificate kept in the configuration.
using System;
using System.Security.Cryptography.X509Certificates;
using Briretec.Mos.Core.Json;
using Newtonsoft.Json;

namespace Briretec.Mos.Core.Security
{
    /// <summary>
    /// A certificate as the configuration keeps it: the public certificate (DER), or a certificate
    /// with its private key (PKCS#12 with its password). Immutable; a new bundle replaces the old one.
    /// </summary>
    public sealed class MonX509Bundle
    {
        private X509Certificate2 _certificate;

        [JsonConstructor]
        private MonX509Bundle(byte[] data, string password, bool hasPrivateKey)
        {
            Data = data ?? throw new ArgumentNullException(nameof(data));
            Password = password;
            HasPrivateKey = hasPrivateKey;
        }

        /// <summary>
        /// DER bytes of the certificate, or the PKCS#12 bytes when <see cref="HasPrivateKey"/>.
        /// </summary>
        [JsonProperty]
        public byte[] Data { get; }

        /// <summary>
        /// Password of the PKCS#12 data; null for a public certificate.
        /// </summary>
        [JsonProperty, JsonConverter(typeof(MonXorEncryptJsonConverter))]
        public string Password { get; }

        [JsonProperty]
        public bool HasPrivateKey { get; }

        /// <summary>
        /// The certificate, loaded from <see cref="Data"/> on first use.
        /// </summary>
        [JsonIgnore]
        public X509Certificate2 Certificate => _certificate ??= HasPrivateKey
            ? X509CertificateLoader.LoadPkcs12(Data, Password, X509KeyStorageFlags.Exportable)
            : X509CertificateLoader.LoadCertificate(Data);

        /// <summary>
        /// A bundle with the certificate and its private key (the certificate must be exportable).
        /// </summary>
        public static MonX509Bundle CreatePrivate(X509Certificate2 certificate, string password)
        {
            if (certificate == null) throw new ArgumentNullException(nameof(certificate));
            if (!certificate.HasPrivateKey) throw new ArgumentException("The certificate has no private key.", nameof(certificate));
            return new MonX509Bundle(certificate.Export(X509ContentType.Pkcs12, password), password, true) { _certificate = certificate };
        }

        /// <summary>
        /// A bundle with the public certificate only.
        /// </summary>
        public static MonX509Bundle CreatePublic(X509Certificate2 certificate)
        {
            if (certificate == null) throw new ArgumentNullException(nameof(certificate));
            return new MonX509Bundle(certificate.RawData, null, false) { _certificate = certificate };
        }
    }
}
