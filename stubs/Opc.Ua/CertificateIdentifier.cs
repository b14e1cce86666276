// Stand-in for the OPC UA SDK: a reference to a certificate.
using System.Security.Cryptography.X509Certificates;

namespace Opc.Ua
{
    /// <summary>Holds a certificate (the stand-in has no certificate stores).</summary>
    public class CertificateIdentifier
    {
        public X509Certificate2 Certificate { get; set; }
    }
}
