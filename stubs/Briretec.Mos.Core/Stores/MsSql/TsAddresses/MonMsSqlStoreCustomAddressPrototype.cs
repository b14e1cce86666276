// Stand-in for the maker's store library: addresses of time series in MsSql stores.
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Stores.Common.Addresses;

namespace Briretec.Mos.Stores.MsSql.TsAddresses
{
    /// <summary>
    /// Custom address of a time series in a MsSql store.
    /// </summary>
    public class MonMsSqlStoreCustomAddressPrototype : MonStoreCustomAddressPrototype
    {
        public MonMsSqlStoreCustomAddressPrototype(MonPrototypeSettings settings) : base(settings)
        {
        }
    }
}
