/*
 * Represents one title/value row that can copy its value to the clipboard and briefly show a
 * confirmation tooltip. Initialization creates the copy command and a reactive pipeline on
 * ShowToolTipSignal. Each successful copy increments that counter, which opens the tooltip and
 * closes it 400 ms later on the main thread scheduler. Copy failures are reported through the
 * shared message box interaction rather than propagated. Dispose tears down both the subscription
 * and the command.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Windows.Input;
using Briretec.Mos.Devices;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Interactions;
using Briretec.Mos.Administrator.Mvvm.MessageBox.Model;
using Briretec.Mos.Administrator.Mvvm.MessageBox.ViewModel;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Core.ObjectModel.Collections;
using ReactiveUI;
using TextCopy;
using System.Threading.Tasks;
using Briretec.Mos.Core.Stores;
using Briretec.Mos.Core.Security;

namespace Briretec.Mos.Administrator.Mvvm.ObjectProperties.ViewModel {
    public class MonObjectPropertyPair : MonViewModelBase<Unit>, IMonIndexInfoProvider {
        private ICommand _copyToClipboardCommand;
        private IDisposable _toolTipIsOpenSubscriber;
        private int _showToolTipSignal;
        private bool _toolTipIsOpen;

        public IMonIndexInfo Index { get; } = new MonHybridIndexInfo(1);

        public MonObjectPropertyPair() {
        }

        public MonObjectPropertyPair(string title, string value) {
            Title = title;
            Value = value;
        }

        protected override void InitializeCore(Unit model) {
            base.InitializeCore(model);
            CopyToClipboardCommand = ReactiveCommand.CreateFromTask(async () => await CopyToClipboardHandler());;
            // WhenAnyValue emits the current value when subscribed, so Skip(1) keeps the tooltip
            // from opening at initialization. Only later increments reach Do and the delayed
            // close.
            _toolTipIsOpenSubscriber = this.WhenAnyValue(x => x.ShowToolTipSignal)
                .Skip(1)
                .Do(next => ToolTipIsOpen = true)
                .Delay(TimeSpan.FromMilliseconds(400), RxApp.MainThreadScheduler)
                .Subscribe(OnNextShowToolTipSignal);
        }

        public void OnNextShowToolTipSignal(int nextValue) {
            ToolTipIsOpen = false;
        }

        public override void Dispose() {
            base.Dispose();
            _toolTipIsOpenSubscriber?.Dispose();
            CopyToClipboardCommand?.DisposeCommand();
        }

        private async Task CopyToClipboardHandler() {
            try {
                // A null Value copies an empty string, so the clipboard is still overwritten.
                if (Value != null) {
                    await ClipboardService.SetTextAsync(Value);
                } else {
                    await ClipboardService.SetTextAsync(string.Empty);
                }
                // Reached only when the clipboard write succeeded, so the tooltip confirms a real
                // copy.
                ShowToolTipSignal++;
            } catch (Exception exc) {
                // The failure is shown to the user with the exception message, using the
                // application's full name as the caption and a single OK button.
                var result = await MonInteractions.ShowMessageBox.Handle(MonMessageBoxViewModel.Show($"Failed to copy data: {exc.Message}", MonBrandingUtils.FULL_APPLICATION_NAME,
                    MonMessageBoxButton.OK, MonMessageBoxImage.Error));
            }
        }

        public string Title { get; }
        public string Value { get; }

        public ICommand CopyToClipboardCommand {
            get => _copyToClipboardCommand;
            private set => this.RaiseAndSetIfChanged(ref _copyToClipboardCommand, value);
        }

        /// <summary>
        /// Acts as a trigger whose value does not matter: each change makes the pipeline show the
        /// tooltip.
        /// </summary>
        public int ShowToolTipSignal {
            get => _showToolTipSignal;
            private set => this.RaiseAndSetIfChanged(ref _showToolTipSignal, value);
        }

        public bool ToolTipIsOpen {
            get => _toolTipIsOpen;
            set=> this.RaiseAndSetIfChanged(ref _toolTipIsOpen, value);
        }
    }
}
