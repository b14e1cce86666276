// Stand-in for the maker's store library: REST stores.
using Briretec.Mos.Core.Stores;

namespace Briretec.Mos.Stores.Rest
{
    /// <summary>
    /// A store that sends each sample to a web service. Implementation: <see cref="MonRestStoreProvider"/>.
    /// </summary>
    public interface IMonRestStoreProvider : IMonStoreProvider
    {
        string Url { get; }
        MonHttpHeaderMap HttpHeader { get; }
        string SecretString { get; }
        string MessageScript { get; }
    }
}
