// Stand-in for the maker's store library: addresses of time series in Oracle stores.
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Stores.Common.Addresses;

namespace Briretec.Mos.Stores.Oracle.TsAddresses
{
    /// <summary>
    /// Custom address of a time series in a Oracle store.
    /// </summary>
    public class MonOracleStoreCustomAddressPrototype : MonStoreCustomAddressPrototype
    {
        public MonOracleStoreCustomAddressPrototype(MonPrototypeSettings settings) : base(settings)
        {
        }
    }
}
