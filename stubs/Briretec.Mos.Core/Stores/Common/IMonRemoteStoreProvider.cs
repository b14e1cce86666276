// Stand-in for the maker's store library: stores on a database server.
using Briretec.Mos.Core.Security;
using Briretec.Mos.Core.Stores;

namespace Briretec.Mos.Stores.Common
{
    /// <summary>
    /// A store on a database server reached over the network. Base implementation: <see cref="MonRemoteStoreProvider"/>.
    /// </summary>
    public interface IMonRemoteStoreProvider : IMonStoreProvider
    {
        string Host { get; }
        int Port { get; }
        string Username { get; }
        string Password { get; }
        MonSslVerificationMode SslVerificationMode { get; }
        MonX509Bundle CustomCaCertificate { get; }
    }
}
