// Stand-in for the maker's store library: addresses of time series in Mongo stores.
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Stores.Common.Addresses;

namespace Briretec.Mos.Stores.Mongo.Addresses
{
    /// <summary>
    /// Custom address of a time series in a Mongo store.
    /// </summary>
    public class MonMongoStoreCustomAddressPrototype : MonStoreCustomAddressPrototype, IMonMongoStoreAddressPrototype
    {
        public MonMongoStoreCustomAddressPrototype(MonPrototypeSettings settings) : base(settings)
        {
        }
    }
}
