/*
 * Shared base for toolbar buttons that holds title, icon, action icon and visibility with
 * ReactiveUI change notification. It can also link IsVisible to an observable: InitializeCore
 * subscribes once to IsVisibleNotifier if it was assigned beforehand, and Dispose releases that
 * subscription after the base class is disposed.
 */
using System;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Toolbar.ViewModel
{
    public abstract class MonToolbarButtonViewModelBase<TModel> : MonToolbarElementViewModel<TModel>
    {
        #region Fields

        private string _title;
        private object _icon;
        private object _actionIcon;

        private IDisposable _visibleSubscriber;

        #endregion

        #region Methods

        /// <inheritdoc />
        public override void Dispose()
        {
            base.Dispose();
            _visibleSubscriber?.Dispose();
        }

        /// <inheritdoc />
        protected override void InitializeCore(TModel model)
        {
            base.InitializeCore(model);

            // Without a notifier, IsVisible stays under manual control through its setter.
            if (IsVisibleNotifier != null)
            {
                _visibleSubscriber = IsVisibleNotifier.Subscribe(OnNextIsVisible);
            }
        }

        private void OnNextIsVisible(bool nextValue)
        {
            IsVisible = nextValue;
        }

        #endregion

        #region Properties

        public string Title
        {
            get => _title;
            set => this.RaiseAndSetIfChanged(ref _title, value);
        }

        public object Icon
        {
            get => _icon;
            set => this.RaiseAndSetIfChanged(ref _icon, value);
        }

        public object ActionIcon
        {
            get => _actionIcon;
            set => this.RaiseAndSetIfChanged(ref _actionIcon, value);
        }

        public IObservable<bool> IsVisibleNotifier { get; set; }

        /// <summary>
        /// Starts true so a button with no notifier is shown.
        /// </summary>
        private bool _isVisible = true;

        public bool IsVisible
        {
            get => _isVisible;
            set => this.RaiseAndSetIfChanged(ref _isVisible, value);
        }

        #endregion
    }
}
