// Stand-in for the maker's store library: addresses of time series in Mongo stores.
using Briretec.Mos.Core.StoreAddresses;

namespace Briretec.Mos.Stores.Mongo.Addresses
{
    /// <summary>
    /// An address of a time series in a Mongo store (hash or custom key; Mongo has no path addresses).
    /// </summary>
    public interface IMonMongoStoreAddressPrototype : IMonStoreAddressPrototype
    {
    }
}
