// Stand-in for the maker's core library: objects keeping a list of trusted and rejected certificates.
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Core.OpcUa
{
    /// <summary>
    /// An object (the OPC UA server settings, an OPC UA client device) holding certificates of the
    /// other side, each trusted or rejected, unique by thumbprint. It also implements
    /// IMonHierarchicalNodeInternal&lt;MonThumbprintId, MonX509Certificate&gt;.
    /// </summary>
    public interface IMonX509CertificateOwner
    {
        IEnumerable<MonX509Certificate> Certificates { get; }

        /// <summary>
        /// Adds a certificate (one with a thumbprint already held is refused).
        /// </summary>
        void AddCertificate(X509Certificate2 certificate, bool trusted);

        /// <summary>
        /// Adds certificates as one undoable step; <paramref name="trusted"/> pairs with them by position.
        /// </summary>
        void AddCertificates(X509Certificate2[] certificates, bool[] trusted);

        void DeleteCertificates(IList<MonX509Certificate> certificates);

        /// <summary>
        /// Deletes <paramref name="count"/> certificates from <paramref name="index"/>.
        /// </summary>
        void DeleteCertificates(int index, int count);
    }
}
