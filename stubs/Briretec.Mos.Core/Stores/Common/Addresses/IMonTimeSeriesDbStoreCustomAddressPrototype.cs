// Stand-in for the maker's store library: addresses of time series in database stores.
using Briretec.Mos.Core.StoreAddresses;

namespace Briretec.Mos.Stores.Common.Addresses
{
    /// <summary>
    /// Address by a key the user chooses (text form: the key).
    /// </summary>
    public interface IMonTimeSeriesDbStoreCustomAddressPrototype : IMonStoreAddressPrototype
    {
        string Key { get; set; }
    }
}
