using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Briretec.Mos.Administrator.Mvvm.Interactions;
using Briretec.Mos.Administrator.Mvvm.Tags.Model;
using Briretec.Mos.Administrator.Mvvm.ValueConverter.ViewModel;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Core.DataAddress;
using Briretec.Mos.Core.DataSources;
using Briretec.Mos.Core.Devices;
using Briretec.Mos.Core.Tags;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Tags.ViewModel
{
    /// <summary>
    /// List row for one tag, holding its live runtime value, raw value, status and update time, and
    /// the command that opens the value writer on the tag.
    /// </summary>
    public sealed class MonTagItemViewModel : MonValueConverterOwnerCollectionItemViewModel<MonTag>
    {
        #region Fields
        private object _actualValue;
        private object _rawValue;
        private DateTime _lastUpdateTime;
        private MonRuntimeValueStatus _actualStatus;
        private ICommand _writeValueCommand;
        #endregion Fields

        #region Methods
        public override void Dispose()
        {
            base.Dispose();
            MonAdminUtils.DisposeCommand(WriteValueCommand);
        }

        protected override void InitializeCore(MonTag model)
        {
            base.InitializeCore(model);
            WriteValueCommand = ReactiveCommand.CreateFromTask(WriteValueHandler, WriteValueCanExecute());
        }

        /// <summary>
        /// The writer follows this row's live value and status, so a written value shows up in the
        /// window on the next monitoring cycle.
        /// </summary>
        private async Task WriteValueHandler()
        {
            var options = new MonTagWriterOptions(Model, this.WhenAnyValue(x => x.ActualValue), this.WhenAnyValue(x => x.ActualStatus));
            using (var viewModel = new MonValueWriterViewModel())
            {
                viewModel.Initialize(options);
                await MonInteractions.ShowValueWriterWindow.Handle(viewModel);
            }
        }

        /// <summary>
        /// A tag without an address has no data type to convert the written text to.
        /// </summary>
        private IObservable<bool> WriteValueCanExecute()
        {
            return Model.WhenAnyValue(x => x.DataAddress).Select(x => x != null);
        }
        #endregion Methods

        #region Properties
        public ICommand WriteValueCommand
        {
            get => _writeValueCommand;
            private set => this.RaiseAndSetIfChanged(ref _writeValueCommand, value);
        }

        public IMonDeviceBase Device => Model.Device;

        public IMonDataAddressBase DataAddress => Model.DataAddress;
        #endregion Properties

        #region (Runtime) Derived properties
        /// <summary>
        /// Runtime values are set by the monitoring cycle of the tags document.
        /// </summary>
        public object ActualValue
        {
            get => _actualValue;
            set => this.RaiseAndSetIfChanged(ref _actualValue, value);
        }

        public object RawValue
        {
            get => _rawValue;
            set => this.RaiseAndSetIfChanged(ref _rawValue, value);
        }

        public MonRuntimeValueStatus ActualStatus
        {
            get => _actualStatus;
            set => this.RaiseAndSetIfChanged(ref _actualStatus, value);
        }

        public DateTime LastUpdateTime
        {
            get => _lastUpdateTime;
            set => this.RaiseAndSetIfChanged(ref _lastUpdateTime, value);
        }
        #endregion (Runtime) Derived properties
    }
}
