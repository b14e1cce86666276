// Stand-in for the OPC UA SDK: the check of a server's certificate.
using System.Security.Cryptography.X509Certificates;

namespace Opc.Ua
{
    /// <summary>
    /// Decides whether a server's certificate is trusted. The default trusts what the system trusts
    /// (chain builds to a trusted root); override <see cref="Validate"/> to decide otherwise.
    /// </summary>
    public class CertificateValidator
    {
        /// <summary>Throws <see cref="ServiceResultException"/> (BadCertificateUntrusted) when the first certificate of the chain is not trusted.</summary>
        public virtual void Validate(X509Certificate2Collection chain)
        {
            using var x509Chain = new X509Chain();
            x509Chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;

            for (var i = 1; i < chain.Count; i++)
            {
                x509Chain.ChainPolicy.ExtraStore.Add(chain[i]);
            }

            if (!x509Chain.Build(chain[0]))
            {
                throw new ServiceResultException(StatusCodes.BadCertificateUntrusted, $"The certificate '{chain[0].Subject}' is not trusted.");
            }
        }
    }
}
