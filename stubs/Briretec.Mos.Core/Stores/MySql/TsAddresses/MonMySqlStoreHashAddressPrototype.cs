// Stand-in for the maker's store library: addresses of time series in MySql stores.
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Stores.Common.Addresses;

namespace Briretec.Mos.Stores.MySql.TsAddresses
{
    /// <summary>
    /// Hash address of a time series in a MySql store.
    /// </summary>
    public class MonMySqlStoreHashAddressPrototype : MonStoreHashAddressPrototype
    {
        public MonMySqlStoreHashAddressPrototype(MonPrototypeSettings settings) : base(settings)
        {
        }
    }
}
