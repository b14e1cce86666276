// Stand-in for the OPC UA SDK: security settings of the application.
namespace Opc.Ua
{
    /// <summary>Security settings of the application.</summary>
    public class SecurityConfiguration
    {
        /// <summary>The application's own certificate; sent to the server as the TLS client certificate when it has a private key.</summary>
        public CertificateIdentifier ApplicationCertificate { get; set; } = new CertificateIdentifier();
    }
}
