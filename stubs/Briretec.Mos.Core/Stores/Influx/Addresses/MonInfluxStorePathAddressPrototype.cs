// Stand-in for the maker's store library: addresses of time series in Influx stores.
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Stores.Common.Addresses;

namespace Briretec.Mos.Stores.Influx.Addresses
{
    /// <summary>
    /// Path address of a time series in a Influx store.
    /// </summary>
    public class MonInfluxStorePathAddressPrototype : MonStorePathAddressPrototype
    {
        public MonInfluxStorePathAddressPrototype(MonPrototypeSettings settings) : base(settings)
        {
        }
    }
}
