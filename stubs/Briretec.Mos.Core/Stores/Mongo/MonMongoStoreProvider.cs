// Stand-in for the maker's store library: MongoDB stores.
using System;
using System.ComponentModel;
using Briretec.Mos.Core.Metadata;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.ObjectModel.Attributes;
using Briretec.Mos.Core.StoreAddresses;
using Briretec.Mos.Stores.Common;
using Briretec.Mos.Stores.Mongo.Addresses;

namespace Briretec.Mos.Stores.Mongo
{
    /// <summary>
    /// A MongoDB database time series are recorded into.
    /// </summary>
    [DisplayName("MongoDB")]
    public class MonMongoStoreProvider : MonRemoteStoreProvider
    {
        public MonMongoStoreProvider(MonTextId id) : base(id, 27017)
        {
        }

        private MonNoSqlType _noSqlType = MonNoSqlType.MongoDB;
        private string _collectionName = "timeseries";

        [Category("Connection")]
        [DisplayName("Database Type")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        public MonNoSqlType NoSqlType
        {
            get => _noSqlType;
            set => SetProperty(ref _noSqlType, value);
        }

        /// <summary>
        /// Collection the samples are written to.
        /// </summary>
        [Category("Connection")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        public string CollectionName
        {
            get => _collectionName;
            set => SetProperty(ref _collectionName, value);
        }

        protected override IMonStoreAddressPrototype CreateHashAddress(Guid uuid, MonPrototypeSettings settings) =>
            new MonMongoStoreHashAddressPrototype(settings) { Uuid = uuid };

        protected override IMonStoreAddressPrototype CreateCustomAddress(string key, MonPrototypeSettings settings) =>
            new MonMongoStoreCustomAddressPrototype(settings) { Key = key };

        protected override IMonStoreAddressPrototype CreatePathAddress(MonPrototypeSettings settings) =>
            null;
    }
}
