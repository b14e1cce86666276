// Stand-in for the maker's store library: addresses of time series in database stores.
using System;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.StoreAddresses;
using Briretec.Mos.Core.Stores;

namespace Briretec.Mos.Stores.Common.Addresses
{
    /// <summary>
    /// Base of the hash addresses: a new prototype gets a new unique hash.
    /// </summary>
    public abstract class MonStoreHashAddressPrototype : MonStoreAddressPrototypeBase, IMonTimeSeriesDbStoreHashAddressPrototype
    {
        private Guid _uuid = Guid.NewGuid();

        protected MonStoreHashAddressPrototype(MonPrototypeSettings settings) : base(settings)
        {
        }

        public Guid Uuid
        {
            get => _uuid;
            set => SetTextProperty(ref _uuid, value, nameof(Uuid));
        }

        public override string ToString() => MonStoreProviderBase.HASH_PREFIX + Uuid.ToString("D") + ")";
    }
}
