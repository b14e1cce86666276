// Stand-in for the maker's store library: addresses of time series in MsSql stores.
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Stores.Common.Addresses;

namespace Briretec.Mos.Stores.MsSql.TsAddresses
{
    /// <summary>
    /// Hash address of a time series in a MsSql store.
    /// </summary>
    public class MonMsSqlStoreHashAddressPrototype : MonStoreHashAddressPrototype
    {
        public MonMsSqlStoreHashAddressPrototype(MonPrototypeSettings settings) : base(settings)
        {
        }
    }
}
