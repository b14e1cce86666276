// Stand-in for the maker's store library: Oracle stores.
using System;
using System.ComponentModel;
using Briretec.Mos.Core.Metadata;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.ObjectModel.Attributes;
using Briretec.Mos.Core.StoreAddresses;
using Briretec.Mos.Stores.Common;
using Briretec.Mos.Stores.Oracle.TsAddresses;

namespace Briretec.Mos.Stores.Oracle
{
    /// <summary>
    /// A Oracle database time series are recorded into.
    /// </summary>
    [DisplayName("Oracle")]
    public class MonOracleStoreProvider : MonRemoteStoreProvider
    {
        public MonOracleStoreProvider(MonTextId id) : base(id, 1521)
        {
        }

        protected override IMonStoreAddressPrototype CreateHashAddress(Guid uuid, MonPrototypeSettings settings) =>
            new MonOracleStoreHashAddressPrototype(settings) { Uuid = uuid };

        protected override IMonStoreAddressPrototype CreateCustomAddress(string key, MonPrototypeSettings settings) =>
            new MonOracleStoreCustomAddressPrototype(settings) { Key = key };

        protected override IMonStoreAddressPrototype CreatePathAddress(MonPrototypeSettings settings) =>
            new MonOracleStorePathAddressPrototype(settings);
    }
}
