/*
 * Layout control that carries only a header string and raises change notifications so a view can
 * show it. It has no editable value.
 */
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.Model;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel
{
    public class MonPropertyViewerHeaderViewModel : MonPropertyViewerControlViewModel<MonPropertyViewerControlModel>
    {
        private string _header;

        public string Header
        {
            get => _header;
            set => this.RaiseAndSetIfChanged(ref _header, value);
        }
    }
}
