// Stand-in for the maker's core library: recorded time series.
using System.ComponentModel;
using Briretec.Mos.Core.DataSources;
using Briretec.Mos.Core.Metadata;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.ObjectModel.Attributes;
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
    public class MonTimeSeries : MonTextIdObject
    {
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
