/*
 * Toolbar button view model whose command comes from a stream of commands. InitializeCore
 * subscribes to the model observable and replaces Command with each value it emits, using
 * MonAdminUtils.BlockedCommand in place of null. When IsCheckedNotifier has been set, its values
 * drive IsChecked. Both subscriptions are kept and released in Dispose after the base class
 * releases its own.
 */
using System;
using System.Windows.Input;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Utils;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Toolbar.ViewModel
{
    public sealed class MonToolbarButtonViewModel : MonToolbarButtonViewModelBase<IObservable<ICommand>>
    {
        #region Fields

        private ICommand _command;

        private IDisposable _commandSubscriber;
        private IDisposable _checkedSubscriber;

        private object _commandParameter;

        private bool _useToggleMode;
        private bool _isChecked;

        #endregion

        #region Methods

        /// <inheritdoc />
        public override void Dispose()
        {
            base.Dispose();
            _commandSubscriber?.Dispose();
            _checkedSubscriber?.Dispose();
        }

        /// <inheritdoc />
        protected override void InitializeCore(IObservable<ICommand> model)
        {
            base.InitializeCore(model);
            // Runs after the base has subscribed to IsVisibleNotifier, so visibility is wired
            // before the first command arrives.
            _commandSubscriber = model.Subscribe(OnNextCommand);

            // The notifier is read only here, so it must be assigned before initialization to have
            // any effect.
            if (IsCheckedNotifier != null)
            {
                _checkedSubscriber = IsCheckedNotifier.Subscribe(OnNextIsChecked);
            }
        }

        private void OnNextCommand(ICommand command)
        {
            // A null command becomes BlockedCommand, so a bound button never sees a null Command.
            Command = command ?? MonAdminUtils.BlockedCommand;
        }

        private void OnNextIsChecked(bool nextValue)
        {
            IsChecked = nextValue;
        }

        #endregion

        #region Properties

        public ICommand Command
        {
            get => _command;
            private set => this.RaiseAndSetIfChanged(ref _command, value);
        }

        public object CommandParameter
        {
            get => _commandParameter;
            set => this.RaiseAndSetIfChanged(ref _commandParameter, value);
        }

        public bool UseToggleMode
        {
            get => _useToggleMode;
            set => this.RaiseAndSetIfChanged(ref _useToggleMode, value);
        }

        public IObservable<bool> IsCheckedNotifier { get; set; }

        public bool IsChecked
        {
            get => _isChecked;
            set => this.RaiseAndSetIfChanged(ref _isChecked, value);
        }

        #endregion
    }
}
