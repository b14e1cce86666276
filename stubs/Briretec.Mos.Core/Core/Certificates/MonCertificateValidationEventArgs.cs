// Stand-in for the maker's core library: asking the program whether to trust a server's certificate.
using System;
using System.Security.Cryptography.X509Certificates;
using System.Threading;

namespace Briretec.Mos.Core.Certificates
{
    /// <summary>
    /// Raised when the server's certificate is not trusted by the system. The handler sets <see cref="Accept"/>
    /// (and <see cref="Error"/>, a text for the user, when it refuses) and then sets <see cref="Signal"/>; the
    /// connection waits on the signal before it reads the answer.
    /// </summary>
    public class MonCertificateValidationEventArgs : EventArgs
    {
        public MonCertificateValidationEventArgs(X509Certificate2 certificate)
        {
            Certificate = certificate ?? throw new ArgumentNullException(nameof(certificate));
        }

        /// <summary>
        /// The certificate the server presented.
        /// </summary>
        public X509Certificate2 Certificate { get; }

        /// <summary>
        /// True to trust the certificate for this connection. False by default.
        /// </summary>
        public bool Accept { get; set; }

        /// <summary>
        /// Why the certificate was refused, for the error the connection reports; null for a default text.
        /// </summary>
        public string Error { get; set; }

        /// <summary>
        /// Set by the handler once <see cref="Accept"/> and <see cref="Error"/> hold the answer.
        /// </summary>
        public ManualResetEventSlim Signal { get; } = new ManualResetEventSlim(false);
    }
}
