/*
 * Caption-only row in the property viewer; ToString returns Label, so the row reads as its caption
 * wherever it is converted to text.
 */
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.Model;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel
{
    public class MonPropertyViewerLabelViewModel : MonPropertyViewerControlViewModel<MonPropertyViewerControlModel>, IMonPropertyViewerLabelViewModel
    {
        private string _label;

        public string Label
        {
            get => _label;
            set => this.RaiseAndSetIfChanged(ref _label, value);
        }

        public override string ToString() => Label;
    }
}
