// Stand-in for the maker's store library: addresses of time series in database stores.
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.StoreAddresses;
using Briretec.Mos.Core.Stores;

namespace Briretec.Mos.Stores.Common.Addresses
{
    /// <summary>
    /// Base of the path addresses: the store uses the path of the time series; nothing to set.
    /// </summary>
    public abstract class MonStorePathAddressPrototype : MonStoreAddressPrototypeBase, IMonTimeSeriesDbStorePathAddressPrototype
    {
        protected MonStorePathAddressPrototype(MonPrototypeSettings settings) : base(settings)
        {
        }

        public override string ToString() => MonStoreProviderBase.PATH_TEXT;
    }
}
