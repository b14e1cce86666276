// Stand-in for the maker's store library: addresses of time series in MsSql stores.
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Stores.Common.Addresses;

namespace Briretec.Mos.Stores.MsSql.TsAddresses
{
    /// <summary>
    /// Path address of a time series in a MsSql store.
    /// </summary>
    public class MonMsSqlStorePathAddressPrototype : MonStorePathAddressPrototype
    {
        public MonMsSqlStorePathAddressPrototype(MonPrototypeSettings settings) : base(settings)
        {
        }
    }
}
