/*
 * Shows a toolbar label whose text follows an observable string model: every emitted value becomes
 * Text, and a notification is raised only when the text differs. ShowIcon and Icon are
 * independent, freely settable display options. The model subscription made in InitializeCore is
 * released by Dispose.
 */
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Core.ObjectModel.Collections;
using Briretec.Mos.Core.Utils;
using System;
using System.Linq.Expressions;
using System.Reactive.Linq;

using ReactiveUI;
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Administrator.Mvvm.Toolbar.ViewModel
{
    /// <summary>
    /// Represents label
    /// </summary>
    public class MonToolbarLabelViewModel :
        MonToolbarElementViewModel<IObservable<string>>,
        IMonToolbarLabelViewModel
    {
        private bool _showIcon;
        private string _text;
        private object _icon;
        private IDisposable _subscriber;

        public override void Dispose()
        {
            base.Dispose();

            _subscriber?.Dispose();
        }

        /// <inheritdoc/>
        protected override void InitializeCore(IObservable<string> model)
        {
            base.InitializeCore(model);

            // If the source emits synchronously on subscribe, Text is already set when
            // initialization returns.
            _subscriber = model.Subscribe(OnNextText);
        }

        private void OnNextText(string text)
        {
            Text = text;
        }

        public string Text
        {
            get => _text;
            // The private setter means the text changes only through the model stream, never from
            // the view.
            private set => this.RaiseAndSetIfChanged(ref _text, value);
        }

        public bool ShowIcon
        {
            get => _showIcon;
            set => this.RaiseAndSetIfChanged(ref _showIcon, value);
        }

        public object Icon
        {
            get => _icon;
            set => this.RaiseAndSetIfChanged(ref _icon, value);
        }
    }
}
