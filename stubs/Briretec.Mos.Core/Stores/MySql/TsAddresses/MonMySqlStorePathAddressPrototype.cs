// Stand-in for the maker's store library: addresses of time series in MySql stores.
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Stores.Common.Addresses;

namespace Briretec.Mos.Stores.MySql.TsAddresses
{
    /// <summary>
    /// Path address of a time series in a MySql store.
    /// </summary>
    public class MonMySqlStorePathAddressPrototype : MonStorePathAddressPrototype
    {
        public MonMySqlStorePathAddressPrototype(MonPrototypeSettings settings) : base(settings)
        {
        }
    }
}
