// Stand-in for the maker's store library: addresses of time series in Oracle stores.
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Stores.Common.Addresses;

namespace Briretec.Mos.Stores.Oracle.TsAddresses
{
    /// <summary>
    /// Path address of a time series in a Oracle store.
    /// </summary>
    public class MonOracleStorePathAddressPrototype : MonStorePathAddressPrototype
    {
        public MonOracleStorePathAddressPrototype(MonPrototypeSettings settings) : base(settings)
        {
        }
    }
}
