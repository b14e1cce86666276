// Stand-in for the OPC UA SDK: an endpoint a server offers.
namespace Opc.Ua
{
    /// <summary>An endpoint found by discovery: its URL, security and the server's certificate.</summary>
    public class EndpointDescription
    {
        public string EndpointUrl { get; set; }

        public string SecurityPolicyUri { get; set; }

        public MessageSecurityMode SecurityMode { get; set; }

        /// <summary>The server's certificate, DER encoded.</summary>
        public byte[] ServerCertificate { get; set; }
    }
}
