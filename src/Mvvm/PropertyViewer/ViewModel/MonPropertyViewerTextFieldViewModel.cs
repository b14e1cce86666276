/*
 * Single text input bound to a string property, with alignment and AcceptReturn options for the
 * view; it shows an empty string when no TSource is selected.
 */
using Avalonia.Media;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel
{
    public class MonPropertyViewerTextFieldViewModel<TSource> : MonPropertyViewerInputControlViewModel<TSource, string>, IMonPropertyViewerTextFieldViewModel
    {
        private TextAlignment _textAlignment;

        private bool _acceptReturn;

        protected override string DefaultValue => string.Empty;

        public TextAlignment TextAlignment
        {
            get => _textAlignment;
            set => this.RaiseAndSetIfChanged(ref _textAlignment, value);
        }

        public bool AcceptReturn
        {
            get => _acceptReturn;
            set => this.RaiseAndSetIfChanged(ref _acceptReturn, value);
        }
    }
}
