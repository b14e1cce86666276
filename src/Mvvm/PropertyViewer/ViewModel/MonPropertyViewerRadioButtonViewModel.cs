/*
 * Boolean input for a radio button bound to a TSource property; it shows false when no TSource is
 * selected and carries a second caption.
 */
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel
{
    public class MonPropertyViewerRadioButtonViewModel<TSource> : MonPropertyViewerInputControlViewModel<TSource, bool>, IMonPropertyViewerRadioButtonViewModel
    {
        private string _secondaryLabel;

        protected override bool DefaultValue => false;

        public string SecondaryLabel
        {
            get => _secondaryLabel;
            set => this.RaiseAndSetIfChanged(ref _secondaryLabel, value);
        }
    }
}
