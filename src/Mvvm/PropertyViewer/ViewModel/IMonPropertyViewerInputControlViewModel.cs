using System.Windows.Input;

namespace Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel
{
    /// <summary>
    /// An editor of one value of the selected object, with an optional side button.
    /// </summary>
    public interface IMonPropertyViewerInputControlViewModel<TTargetValue> : IMonPropertyViewerControlViewModelBase
    {
        TTargetValue Value { get; set; }
        string Label { get; set; }
        object Content { get; set; }
        object Icon { get; set; }
        ICommand Command { get; }
        object CommandParameter { get; set; }
        bool ShowButton { get; }
    }
}
