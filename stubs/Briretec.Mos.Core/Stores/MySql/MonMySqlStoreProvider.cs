// Stand-in for the maker's store library: MySQL stores.
using System;
using System.ComponentModel;
using Briretec.Mos.Core.Metadata;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.ObjectModel.Attributes;
using Briretec.Mos.Core.StoreAddresses;
using Briretec.Mos.Stores.Common;
using Briretec.Mos.Stores.MySql.TsAddresses;

namespace Briretec.Mos.Stores.MySql
{
    /// <summary>
    /// A MySQL database time series are recorded into.
    /// </summary>
    [DisplayName("MySQL")]
    public class MonMySqlStoreProvider : MonRemoteStoreProvider
    {
        public MonMySqlStoreProvider(MonTextId id) : base(id, 3306)
        {
        }

        protected override IMonStoreAddressPrototype CreateHashAddress(Guid uuid, MonPrototypeSettings settings) =>
            new MonMySqlStoreHashAddressPrototype(settings) { Uuid = uuid };

        protected override IMonStoreAddressPrototype CreateCustomAddress(string key, MonPrototypeSettings settings) =>
            new MonMySqlStoreCustomAddressPrototype(settings) { Key = key };

        protected override IMonStoreAddressPrototype CreatePathAddress(MonPrototypeSettings settings) =>
            new MonMySqlStorePathAddressPrototype(settings);
    }
}
