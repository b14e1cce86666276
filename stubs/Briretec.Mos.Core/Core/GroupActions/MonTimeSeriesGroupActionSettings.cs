// Stand-in for the maker's core library: settings of group actions.
using System.ComponentModel;
using Briretec.Mos.Core.Metadata;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.ObjectModel.Attributes;
using Briretec.Mos.Core.TimeSeries;

namespace Briretec.Mos.Core.GroupActions
{
    /// <summary>
    /// Changes applied to every time series of a time series group (the group applies them).
    /// </summary>
    public class MonTimeSeriesGroupActionSettings : MonClientPermissionGroupActionSettings
    {
        private bool _modifyStoreProvider;
        private MonStrongPath _storeProviderPath;
        private bool _leaveAddressEmpty;
        private bool _modifySamplingMode;
        private MonTimeSeriesSamplingMode _samplingMode;
        private bool _modifySamplingDeltaFactor;
        private double _samplingDeltaFactor = 1;
        private bool _modifyDeadbandMode;
        private MonDeadbandMode _deadbandMode;
        private bool _modifyDeadband;
        private double _deadband;
        private bool _modifyRepeatLastSample;
        private bool _repeatLastSample;
        private bool _modifyRepeatLastSampleFactor;
        private int _repeatLastSampleFactor = 1;

        [Category("General")]
        [DisplayName("Modify data store")]
        [MonPropertyMetadata(MonGuiEditorOptions.CheckBox)]
        public bool ModifyStoreProvider
        {
            get => _modifyStoreProvider;
            set => SetProperty(ref _modifyStoreProvider, value);
        }

        /// <summary>
        /// The store the time series get; null leaves them without a store.
        /// </summary>
        [Category("General")]
        [DisplayName("Data Store")]
        [MonPropertyMetadata(MonGuiEditorOptions.CustomEditor)]
        public MonStrongPath StoreProviderPath
        {
            get => _storeProviderPath;
            set => SetProperty(ref _storeProviderPath, value);
        }

        /// <summary>
        /// With a new store, leaves the store addresses empty instead of carrying them over.
        /// </summary>
        [Category("General")]
        [DisplayName("Leave the store address empty")]
        [MonPropertyMetadata(MonGuiEditorOptions.CheckBox)]
        public bool LeaveAddressEmpty
        {
            get => _leaveAddressEmpty;
            set => SetProperty(ref _leaveAddressEmpty, value);
        }

        [Category("Sampling")]
        [DisplayName("Modify sampling mode")]
        [MonPropertyMetadata(MonGuiEditorOptions.CheckBox)]
        public bool ModifySamplingMode
        {
            get => _modifySamplingMode;
            set => SetProperty(ref _modifySamplingMode, value);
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
        [DisplayName("Modify sampling delta factor")]
        [MonPropertyMetadata(MonGuiEditorOptions.CheckBox)]
        public bool ModifySamplingDeltaFactor
        {
            get => _modifySamplingDeltaFactor;
            set => SetProperty(ref _modifySamplingDeltaFactor, value);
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
        [DisplayName("Modify deadband mode")]
        [MonPropertyMetadata(MonGuiEditorOptions.CheckBox)]
        public bool ModifyDeadbandMode
        {
            get => _modifyDeadbandMode;
            set => SetProperty(ref _modifyDeadbandMode, value);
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
        [DisplayName("Modify deadband")]
        [MonPropertyMetadata(MonGuiEditorOptions.CheckBox)]
        public bool ModifyDeadband
        {
            get => _modifyDeadband;
            set => SetProperty(ref _modifyDeadband, value);
        }

        [Category("Sampling")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        public double Deadband
        {
            get => _deadband;
            set => SetProperty(ref _deadband, value);
        }

        [Category("Sampling")]
        [DisplayName("Modify repeat last sample")]
        [MonPropertyMetadata(MonGuiEditorOptions.CheckBox)]
        public bool ModifyRepeatLastSample
        {
            get => _modifyRepeatLastSample;
            set => SetProperty(ref _modifyRepeatLastSample, value);
        }

        [Category("Sampling")]
        [DisplayName("Repeat last sample")]
        [MonPropertyMetadata(MonGuiEditorOptions.CheckBox)]
        public bool RepeatLastSample
        {
            get => _repeatLastSample;
            set => SetProperty(ref _repeatLastSample, value);
        }

        [Category("Sampling")]
        [DisplayName("Modify repeat last sample factor")]
        [MonPropertyMetadata(MonGuiEditorOptions.CheckBox)]
        public bool ModifyRepeatLastSampleFactor
        {
            get => _modifyRepeatLastSampleFactor;
            set => SetProperty(ref _modifyRepeatLastSampleFactor, value);
        }

        [Category("Sampling")]
        [DisplayName("Repeat Last Sample Factor")]
        [MonPropertyMetadata(MonGuiEditorOptions.None)]
        public int RepeatLastSampleFactor
        {
            get => _repeatLastSampleFactor;
            set => SetProperty(ref _repeatLastSampleFactor, value);
        }

        public override bool CanPerform() =>
            base.CanPerform() || ModifyStoreProvider || ModifySamplingMode || ModifySamplingDeltaFactor || ModifyDeadbandMode
            || ModifyDeadband || ModifyRepeatLastSample || ModifyRepeatLastSampleFactor;
    }
}
