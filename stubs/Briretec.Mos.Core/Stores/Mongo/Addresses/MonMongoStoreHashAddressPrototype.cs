// Stand-in for the maker's store library: addresses of time series in Mongo stores.
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Stores.Common.Addresses;

namespace Briretec.Mos.Stores.Mongo.Addresses
{
    /// <summary>
    /// Hash address of a time series in a Mongo store.
    /// </summary>
    public class MonMongoStoreHashAddressPrototype : MonStoreHashAddressPrototype, IMonMongoStoreAddressPrototype
    {
        public MonMongoStoreHashAddressPrototype(MonPrototypeSettings settings) : base(settings)
        {
        }
    }
}
