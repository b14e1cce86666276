// Stand-in for the maker's store library: connector channels.
using Briretec.Mos.Core.Security;

namespace Briretec.Mos.Stores.DataConnectors
{
    /// <summary>
    /// A connection whose server certificate may be checked against custom CA certificates.
    /// </summary>
    public interface IMonCommonSslDriver
    {
        MonX509Bundle CustomCaCertificate { get; set; }
    }
}
