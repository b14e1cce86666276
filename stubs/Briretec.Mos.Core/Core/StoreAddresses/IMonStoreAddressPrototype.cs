// Stand-in for the maker's core library: addresses of time series in their store.
namespace Briretec.Mos.Core.StoreAddresses
{
    /// <summary>
    /// Where a time series is recorded inside its store. The same object serves as the
    /// time series' address and, detached, as a prototype the editors work on.
    /// </summary>
    public interface IMonStoreAddressPrototype
    {
        /// <summary>
        /// Text form, read back by the store's ParseAddress.
        /// </summary>
        string DisplayText { get; }
    }
}
