// Stand-in for the maker's data server: its self-signed HTTPS certificate.
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace MosServer
{
    /// <summary>
    /// Loads the server certificate from the data folder, or makes a self-signed one on the first
    /// start (CN = machine name; SAN localhost, 127.0.0.1, ::1 and the host name), so clients that
    /// trusted it keep trusting it across restarts.
    /// </summary>
    public static class MonServerCertificate
    {
        public static X509Certificate2 LoadOrCreate(string path)
        {
            if (!File.Exists(path))
            {
                using RSA rsa = RSA.Create(2048);
                var request = new CertificateRequest($"CN={Environment.MachineName}", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                var san = new SubjectAlternativeNameBuilder();
                san.AddDnsName("localhost");
                san.AddIpAddress(IPAddress.Loopback);
                san.AddIpAddress(IPAddress.IPv6Loopback);
                san.AddDnsName(Dns.GetHostName());
                if (!string.Equals(Dns.GetHostName(), Environment.MachineName, StringComparison.OrdinalIgnoreCase))
                    san.AddDnsName(Environment.MachineName);
                request.CertificateExtensions.Add(san.Build());
                request.CertificateExtensions.Add(new X509BasicConstraintsExtension(false, false, 0, false));
                request.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.DigitalSignature | X509KeyUsageFlags.KeyEncipherment | X509KeyUsageFlags.DataEncipherment, false));
                request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));
                using var created = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(10));
                File.WriteAllBytes(path, created.Export(X509ContentType.Pfx));
            }
            return X509CertificateLoader.LoadPkcs12FromFile(path, null, X509KeyStorageFlags.Exportable);
        }
    }
}
