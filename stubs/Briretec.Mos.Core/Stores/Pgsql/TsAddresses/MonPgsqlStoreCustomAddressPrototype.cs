// Stand-in for the maker's store library: addresses of time series in Pgsql stores.
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Stores.Common.Addresses;

namespace Briretec.Mos.Stores.Pgsql.TsAddresses
{
    /// <summary>
    /// Custom address of a time series in a Pgsql store.
    /// </summary>
    public class MonPgsqlStoreCustomAddressPrototype : MonStoreCustomAddressPrototype
    {
        public MonPgsqlStoreCustomAddressPrototype(MonPrototypeSettings settings) : base(settings)
        {
        }
    }
}
