// Stand-in for the maker's store library: PostgreSQL stores.
using System;
using System.ComponentModel;
using Briretec.Mos.Core.Metadata;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.ObjectModel.Attributes;
using Briretec.Mos.Core.StoreAddresses;
using Briretec.Mos.Stores.Common;
using Briretec.Mos.Stores.Pgsql.TsAddresses;

namespace Briretec.Mos.Stores.Pgsql
{
    /// <summary>
    /// A PostgreSQL database time series are recorded into.
    /// </summary>
    [DisplayName("PostgreSQL")]
    public class MonPgsqlStoreProvider : MonRemoteStoreProvider
    {
        public MonPgsqlStoreProvider(MonTextId id) : base(id, 5432)
        {
        }

        protected override IMonStoreAddressPrototype CreateHashAddress(Guid uuid, MonPrototypeSettings settings) =>
            new MonPgsqlStoreHashAddressPrototype(settings) { Uuid = uuid };

        protected override IMonStoreAddressPrototype CreateCustomAddress(string key, MonPrototypeSettings settings) =>
            new MonPgsqlStoreCustomAddressPrototype(settings) { Key = key };

        protected override IMonStoreAddressPrototype CreatePathAddress(MonPrototypeSettings settings) =>
            new MonPgsqlStorePathAddressPrototype(settings);
    }
}
