// Stand-in for the maker's core library: certificate files.
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

namespace Briretec.Mos.Core.Utils
{
    /// <summary>
    /// Reads and writes certificate files (DER).
    /// </summary>
    public static class MonCertificateUtils
    {
        /// <summary>
        /// True when a certificate file (.der, .cer, .crt) in <paramref name="folderPath"/> has the given thumbprint
        /// (compared ignoring case). A missing folder holds no certificate; unreadable files are skipped.
        /// </summary>
        public static bool IsTrustedCertificate(string folderPath, string thumbprint)
        {
            if (string.IsNullOrEmpty(thumbprint) || !Directory.Exists(folderPath))
                return false;
            var extensions = new[] { ".der", ".cer", ".crt" };
            foreach (var file in Directory.EnumerateFiles(folderPath)
                         .Where(f => extensions.Contains(Path.GetExtension(f), StringComparer.OrdinalIgnoreCase)))
            {
                try
                {
                    using var certificate = X509CertificateLoader.LoadCertificateFromFile(file);
                    if (string.Equals(certificate.Thumbprint, thumbprint, StringComparison.OrdinalIgnoreCase))
                        return true;
                }
                catch (System.Security.Cryptography.CryptographicException)
                {
                }
            }
            return false;
        }

        /// <summary>
        /// Writes the certificate in DER form to <paramref name="path"/>, creating its folder.
        /// </summary>
        public static void SaveAsDer(string path, Org.BouncyCastle.X509.X509Certificate certificate)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllBytes(path, certificate.GetEncoded());
        }

        /// <summary>
        /// Same as <see cref="SaveAsDer"/>, asynchronously.
        /// </summary>
        public static async Task SaveAsDerAsync(string path, Org.BouncyCastle.X509.X509Certificate certificate)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            await File.WriteAllBytesAsync(path, certificate.GetEncoded());
        }
    }
}
