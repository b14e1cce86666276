// Stand-in for the maker's store library: secrets and certificates of store connections.
using Briretec.Mos.Core.Security;

namespace Briretec.Mos.Stores.Common
{
    /// <summary>
    /// The writable secrets of a connection to a database server (stores and the Influx connector).
    /// </summary>
    public interface IMonCommonSecurityPlugin
    {
        string Password { get; set; }

        /// <summary>
        /// CA certificates the server's certificate is checked against (MonSslVerificationMode.CustomCA).
        /// </summary>
        MonX509Bundle CustomCaCertificate { get; set; }
    }
}
