// Stand-in for the OPC UA SDK: settings of the client application.
namespace Opc.Ua
{
    /// <summary>Settings of the OPC UA application: name, own certificate, timeouts and the server certificate check.</summary>
    public class ApplicationConfiguration
    {
        public string ApplicationName { get; set; }

        public ApplicationType ApplicationType { get; set; }

        public SecurityConfiguration SecurityConfiguration { get; set; } = new SecurityConfiguration();

        public TransportQuotas TransportQuotas { get; set; } = new TransportQuotas();

        public ClientConfiguration ClientConfiguration { get; set; } = new ClientConfiguration();

        /// <summary>Checks the server's certificate when a session is created.</summary>
        public CertificateValidator CertificateValidator { get; set; } = new CertificateValidator();
    }
}
