// Stand-in for the maker's store library: addresses of time series in Influx stores.
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Stores.Common.Addresses;

namespace Briretec.Mos.Stores.Influx.Addresses
{
    /// <summary>
    /// Hash address of a time series in a Influx store.
    /// </summary>
    public class MonInfluxStoreHashAddressPrototype : MonStoreHashAddressPrototype
    {
        public MonInfluxStoreHashAddressPrototype(MonPrototypeSettings settings) : base(settings)
        {
        }
    }
}
