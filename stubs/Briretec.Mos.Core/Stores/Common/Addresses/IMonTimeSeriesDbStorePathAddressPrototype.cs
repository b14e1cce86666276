// Stand-in for the maker's store library: addresses of time series in database stores.
using Briretec.Mos.Core.StoreAddresses;

namespace Briretec.Mos.Stores.Common.Addresses
{
    /// <summary>
    /// Address by the path of the time series in the configuration (text form "Path").
    /// </summary>
    public interface IMonTimeSeriesDbStorePathAddressPrototype : IMonStoreAddressPrototype
    {
    }
}
