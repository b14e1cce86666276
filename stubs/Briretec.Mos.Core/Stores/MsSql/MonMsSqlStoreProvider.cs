// Stand-in for the maker's store library: Microsoft SQL Server stores.
using System;
using System.ComponentModel;
using Briretec.Mos.Core.Metadata;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.ObjectModel.Attributes;
using Briretec.Mos.Core.StoreAddresses;
using Briretec.Mos.Stores.Common;
using Briretec.Mos.Stores.MsSql.TsAddresses;
using Briretec.Mos.Stores.MsSql.Runtime;
namespace Briretec.Mos.Stores.MsSql
{
    /// <summary>
    /// A Microsoft SQL Server database time series are recorded into.
    /// </summary>
    [DisplayName("Microsoft SQL Server")]
    public class MonMsSqlStoreProvider : MonSslStoreProvider<IMonRuntimeMsSqlStoreProvider, MonMsSqlStoreProviderPrototype>
    {
        public MonMsSqlStoreProvider(MonTextId id) : base(id, 1433)
        {
        }

        protected override IMonStoreAddressPrototype CreateHashAddress(Guid uuid, MonPrototypeSettings settings) =>
            new MonMsSqlStoreHashAddressPrototype(settings) { Uuid = uuid };

        protected override IMonStoreAddressPrototype CreateCustomAddress(string key, MonPrototypeSettings settings) =>
            new MonMsSqlStoreCustomAddressPrototype(settings) { Key = key };

        protected override IMonStoreAddressPrototype CreatePathAddress(MonPrototypeSettings settings) =>
            new MonMsSqlStorePathAddressPrototype(settings);
    }
}
