using System;
using System.Reactive.Linq;
using System.Windows.Input;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.TimeSeries.Model;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.StoreAddresses;
using Briretec.Mos.Stores.Common.Addresses;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.TimeSeries.ViewModel
{
    /// <summary>
    /// Editor of the store address of a time series: hash, path or custom key, as far as the store
    /// of the adapter offers them. The time series is changed only by the caller, with GetResult.
    /// </summary>
    public class MonTimeSeriesAddressEditorViewModel<TAdapter> : MonViewModelBase<TAdapter>, IMonTimeSeriesAddressEditorViewModel
        where TAdapter : IMonTimeSeriesAddressEditorAdapter<IMonStoreAddressPrototype, IMonStoreAddressPrototype, IMonStoreAddressPrototype>
    {
        #region Fields

        private IMonStoreAddressPrototype _hash;
        private IMonStoreAddressPrototype _custom;
        private bool _isUuid;
        private bool _isPath;
        private bool _isCustom;
        private string _uuid;
        private string _path;
        private ICommand _generateCustomIdCommand;

        #endregion

        #region Overrides

        /// <summary>
        /// The current address preselects its kind; an existing hash is kept and an existing custom
        /// address is edited as a copy. Without an address no kind is selected.
        /// </summary>
        protected override void InitializeCore(TAdapter model)
        {
            base.InitializeCore(model);

            var address = model.Target.StoreAddress;

            if (model.SupportsHash)
            {
                IsUuid = model.IsHash(address);
                _hash = IsUuid ? address : model.CreateHash();
                Uuid = (_hash as IMonTimeSeriesDbStoreHashAddressPrototype)?.Uuid.ToString() ?? _hash.DisplayText;
            }

            if (model.SupportsPath)
            {
                IsPath = model.IsPath(address);
                Path = model.Target.GetObjectWeakPath().ToString();
            }

            if (model.SupportsCustom)
            {
                IsCustom = model.IsCustom(address);
                _custom = IsCustom ? model.CloneCustomAddress() : model.CreateCustom();
            }

            GenerateCustomIdCommand = ReactiveCommand.Create(GenerateCustomIdHandler, GenerateCustomIdCanExecute());
        }

        public override void Dispose()
        {
            base.Dispose();

            GenerateCustomIdCommand?.DisposeCommand();
        }

        #endregion

        #region Methods

        /// <inheritdoc />
        public IMonStoreAddressPrototype GetResult()
        {
            if (IsUuid)
            {
                return _hash;
            }

            if (IsPath)
            {
                return Model.CreatePath();
            }

            return IsCustom ? _custom : null;
        }

        /// <summary>
        /// Proposes the path of the time series as its custom key.
        /// </summary>
        private void GenerateCustomIdHandler()
        {
            CustomKey = Model.Target.GetObjectWeakPath().ToString();
        }

        private IObservable<bool> GenerateCustomIdCanExecute()
        {
            return this.WhenAnyValue(x => x.IsCustom);
        }

        #endregion

        #region Properties

        public bool IsUuid
        {
            get => _isUuid;
            set => this.RaiseAndSetIfChanged(ref _isUuid, value);
        }

        public bool IsPath
        {
            get => _isPath;
            set => this.RaiseAndSetIfChanged(ref _isPath, value);
        }

        public bool IsCustom
        {
            get => _isCustom;
            set => this.RaiseAndSetIfChanged(ref _isCustom, value);
        }

        /// <summary>
        /// The hash the address gets when the hash kind is chosen.
        /// </summary>
        public string Uuid
        {
            get => _uuid;
            private set => this.RaiseAndSetIfChanged(ref _uuid, value);
        }

        /// <summary>
        /// The path the store uses when the path kind is chosen.
        /// </summary>
        public string Path
        {
            get => _path;
            private set => this.RaiseAndSetIfChanged(ref _path, value);
        }

        /// <summary>
        /// The key of the custom address; the prototype validates it, so an invalid key throws and
        /// the binding shows the error.
        /// </summary>
        public string CustomKey
        {
            get => _custom == null ? null : Model.GetCustomKey(_custom);
            set
            {
                Model.SetCustomKey(_custom, value);
                this.RaisePropertyChanged();
            }
        }

        public ICommand GenerateCustomIdCommand
        {
            get => _generateCustomIdCommand;
            private set => this.RaiseAndSetIfChanged(ref _generateCustomIdCommand, value);
        }

        #endregion
    }
}
