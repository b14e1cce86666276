// Stand-in for the maker's core library: recorded time series.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Briretec.Mos.Core.Common;
using Briretec.Mos.Core.Converters;
using Briretec.Mos.Core.DataTypes;
using Briretec.Mos.Core.DataSources;
using Briretec.Mos.Core.Metadata;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.ObjectModel.Attributes;
using Briretec.Mos.Core.Security;
using Briretec.Mos.Core.StoreAddresses;
using Briretec.Mos.Core.Stores;
using Newtonsoft.Json;

namespace Briretec.Mos.Core.TimeSeries
{
    /// <summary>
    /// Records the values of a data source (tag or expression) into a store at an address. In the
    /// configuration the data source is kept by its path ("Group.Tag") and the store by its id;
    /// <see cref="ResolveReferences"/> finds them again after loading.
    /// </summary>
    public class MonTimeSeries : MonTextIdObject, IMonValueConverterOwner, IMonLocalClientAccessObject
    {
        private readonly MonChildCollection<MonStampId, MonLocalClientAccessInfo> _localPermissions;
        private EventHandler<IMonCollectionChangedArgs<MonLocalClientAccessInfo>> _localPermissionsChanged;
        private IMonValueConverterPrototype _valueConverter;
        private string _comment;
        private IMonTimeSeriesDataSource _dataSource;
        private string _dataSourcePath;
        private IMonStoreProvider _storeProvider;
        private string _storeProviderId;
        private IMonStoreAddressPrototype _storeAddress;
        private MonTimeSeriesSamplingMode _samplingMode = MonTimeSeriesSamplingMode.None;
        private double _samplingDeltaFactor = 1;
        private MonDeadbandMode _deadbandMode = MonDeadbandMode.None;
        private double _deadband;
        private bool _repeatLastSample;
        private int _repeatLastSampleFactor = 1;

        public MonTimeSeries(MonTextId id) : base(id)
        {
            _localPermissions = new MonChildCollection<MonStampId, MonLocalClientAccessInfo>(this, e => _localPermissionsChanged?.Invoke(this, e));
        }

        public override MonObjectType ObjectType => MonObjectType.TimeSeries;

        /// <summary>
        /// Marker the server counts time series by.
        /// </summary>
        [JsonProperty("$kind")]
        public string JsonKind => "timeseries";

        [Category("General")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        public string Comment
        {
            get => _comment;
            set => SetProperty(ref _comment, value);
        }

        /// <summary>
        /// The tag or expression whose values are recorded.
        /// </summary>
        [Category("General")]
        [DisplayName("Data Source")]
        [MonPropertyMetadata(MonGuiEditorOptions.CustomEditor)]
        [JsonIgnore]
        public IMonTimeSeriesDataSource DataSource
        {
            get
            {
                ResolveReferences(Context);
                return _dataSource;
            }
            set => SetProperty(ref _dataSource, value);
        }

        /// <summary>
        /// The store the values are recorded into.
        /// </summary>
        [Category("General")]
        [DisplayName("Data Store")]
        [MonPropertyMetadata(MonGuiEditorOptions.CustomEditor)]
        [JsonIgnore]
        public IMonStoreProvider StoreProvider
        {
            get
            {
                ResolveReferences(Context);
                return _storeProvider;
            }
            set => SetProperty(ref _storeProvider, value);
        }

        /// <summary>
        /// Where the values go inside the store; null lets the store choose. Changed through
        /// <see cref="SetStoreAddress"/> and <see cref="ResetStoreAddress"/>.
        /// </summary>
        [Category("General")]
        [DisplayName("Store Address")]
        [MonPropertyMetadata(MonGuiEditorOptions.CustomEditor)]
        [JsonProperty]
        public IMonStoreAddressPrototype StoreAddress
        {
            get => _storeAddress;
            private set => SetProperty(ref _storeAddress, value);
        }

        [Category("Sampling")]
        [DisplayName("Sampling Mode")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        public MonTimeSeriesSamplingMode SamplingMode
        {
            get => _samplingMode;
            set => SetProperty(ref _samplingMode, value);
        }

        [Category("Sampling")]
        [DisplayName("Sampling Delta Factor")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        public double SamplingDeltaFactor
        {
            get => _samplingDeltaFactor;
            set => SetProperty(ref _samplingDeltaFactor, value);
        }

        [Category("Sampling")]
        [DisplayName("Deadband Mode")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        public MonDeadbandMode DeadbandMode
        {
            get => _deadbandMode;
            set => SetProperty(ref _deadbandMode, value);
        }

        [Category("Sampling")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        public double Deadband
        {
            get => _deadband;
            set => SetProperty(ref _deadband, value);
        }

        /// <summary>
        /// Writes the last sample again when the source does not change for a while.
        /// </summary>
        [Category("Sampling")]
        [DisplayName("Repeat Last Sample")]
        [MonPropertyMetadata(MonGuiEditorOptions.CheckBox)]
        public bool RepeatLastSample
        {
            get => _repeatLastSample;
            set => SetProperty(ref _repeatLastSample, value);
        }

        [Category("Sampling")]
        [DisplayName("Repeat Last Sample Factor")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        public int RepeatLastSampleFactor
        {
            get => _repeatLastSampleFactor;
            set => SetProperty(ref _repeatLastSampleFactor, value);
        }

        /// <summary>
        /// Path of the data source as the configuration keeps it.
        /// </summary>
        [JsonProperty("DataSource")]
        private string DataSourcePathJson
        {
            get => _dataSource != null ? MonPathUtils.GetDataSourceObviousPath(_dataSource, ".") : _dataSourcePath;
            set => _dataSourcePath = value;
        }

        /// <summary>
        /// Id of the store as the configuration keeps it.
        /// </summary>
        [JsonProperty("StoreProvider")]
        private string StoreProviderIdJson
        {
            get => _storeProvider != null ? _storeProvider.ID.Text : _storeProviderId;
            set => _storeProviderId = value;
        }

        /// <summary>
        /// Uses <paramref name="address"/> (a prototype of the time series' store) as the address.
        /// </summary>
        public void SetStoreAddress(IMonStoreAddressPrototype address) => StoreAddress = address;

        /// <summary>
        /// Removes the address, so the store chooses one.
        /// </summary>
        public void ResetStoreAddress() => StoreAddress = null;

        /// <summary>
        /// Converter applied to the data source's values before they are recorded; changed through
        /// <see cref="SetValueConverter"/>.
        /// </summary>
        [Category("General")]
        [DisplayName("Converter")]
        [MonPropertyMetadata(MonGuiEditorOptions.CustomEditor)]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Auto)]
        public IMonValueConverterPrototype ValueConverter
        {
            get => _valueConverter;
            private set => SetProperty(ref _valueConverter, value);
        }

        /// <summary>
        /// Data type of the data source's values; null when the source has none.
        /// </summary>
        [JsonIgnore]
        public MonDataType ConvertedDataType => (DataSource as IMonTypedValueObject)?.DataType;

        public void SetValueConverter(IMonValueConverterPrototype prototype)
        {
            if (prototype == null)
            {
                ResetValueConverter();
                return;
            }
            if (prototype is not MonTrackingObject tracked)
            {
                throw new ArgumentException("The converter cannot be held by a time series.", nameof(prototype));
            }
            ValueConverter = (IMonValueConverterPrototype)tracked.CloneObject();
        }

        public void ResetValueConverter() => ValueConverter = null;

        [JsonIgnore, Category("Permissions"), DisplayName("Permissions"), MonPropertyMetadata]
        public MonLocalClientAccessInfo[] LocalPermissions => _localPermissions.ToArray();

        [JsonProperty("LocalPermissions")]
        private MonLocalClientAccessInfo[] LocalPermissionsJson
        {
            get => _localPermissions.ToArray();
            set
            {
                _localPermissions.Clear();
                _localPermissions.InsertRange(0, value ?? Array.Empty<MonLocalClientAccessInfo>());
            }
        }

        event EventHandler<IMonCollectionChangedArgs<MonLocalClientAccessInfo>> IMonHierarchicalNode<MonLocalClientAccessInfo>.ChildItemsChanged
        {
            add => _localPermissionsChanged += value;
            remove => _localPermissionsChanged -= value;
        }

        public MonLocalClientAccessInfo CreatePermission(MonRole role) => MonLocalClientAccessInfo.AddTo(_localPermissions, role);

        public void DeletePermissions(IList<MonLocalClientAccessInfo> permissions) => _localPermissions.RemoveItems(permissions);

        public void DeletePermissions(int index, int count) => _localPermissions.RemoveSpan(index, count);

        /// <summary>
        /// Finds the data source and the store named in the loaded configuration when first asked
        /// (untracked; left null when they no longer exist).
        /// </summary>
        public void ResolveReferences(IMonContext context)
        {
            if (context == null)
            {
                return;
            }

            if (_dataSource == null && !string.IsNullOrEmpty(_dataSourcePath))
            {
                _dataSource = MonPathUtils.FindDataSource(context, _dataSourcePath, ".");
            }

            if (_storeProvider == null && !string.IsNullOrEmpty(_storeProviderId))
            {
                _storeProvider = context.StoreManager?.Collection.GetItemById(new MonTextId(_storeProviderId));
            }
        }
    }
}
