// Stand-in for the maker's store library: InfluxDB stores.
using System;
using System.ComponentModel;
using Briretec.Mos.Core.Metadata;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.ObjectModel.Attributes;
using Briretec.Mos.Core.StoreAddresses;
using Briretec.Mos.Stores.Common;
using Briretec.Mos.Stores.Influx.Addresses;

namespace Briretec.Mos.Stores.Influx
{
    /// <summary>
    /// A InfluxDB database time series are recorded into.
    /// </summary>
    [DisplayName("InfluxDB")]
    public class MonInfluxStoreProvider : MonRemoteStoreProvider
    {
        public MonInfluxStoreProvider(MonTextId id) : base(id, 8086)
        {
        }

        private int _retentionPolicyDuration;
        private MonInfluxRPDurationUnit _retentionPolicyDurationUnit = MonInfluxRPDurationUnit.Days;

        /// <summary>
        /// How long samples are kept; 0 keeps them forever.
        /// </summary>
        [Category("Retention")]
        [DisplayName("Retention Policy Duration")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        public int RetentionPolicyDuration
        {
            get => _retentionPolicyDuration;
            set => SetProperty(ref _retentionPolicyDuration, Math.Max(0, value));
        }

        [Category("Retention")]
        [DisplayName("Retention Policy Unit")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        public MonInfluxRPDurationUnit RetentionPolicyDurationUnit
        {
            get => _retentionPolicyDurationUnit;
            set => SetProperty(ref _retentionPolicyDurationUnit, value);
        }

        protected override IMonStoreAddressPrototype CreateHashAddress(Guid uuid, MonPrototypeSettings settings) =>
            new MonInfluxStoreHashAddressPrototype(settings) { Uuid = uuid };

        protected override IMonStoreAddressPrototype CreateCustomAddress(string key, MonPrototypeSettings settings) =>
            new MonInfluxStoreCustomAddressPrototype(settings) { Key = key };

        protected override IMonStoreAddressPrototype CreatePathAddress(MonPrototypeSettings settings) =>
            new MonInfluxStorePathAddressPrototype(settings);
    }
}
