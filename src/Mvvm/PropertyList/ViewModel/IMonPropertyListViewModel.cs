using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Toolbar.ViewModel;

namespace Briretec.Mos.Administrator.Mvvm.PropertyList.ViewModel
{
    /// <summary>
    /// A list of items edited in place on a property page: the list is an editor of the outer
    /// viewer and the viewer of its own selected item.
    /// </summary>
    public interface IMonPropertyListViewModel : IMonPropertyViewerViewModel, IMonPropertyViewerControlViewModelBase
    {
        string Hint { get; set; }

        MonToolbarButtonViewModel StandardAddButton { get; }

        MonOrderedObservableCollection<IMonToolbarElementViewModel<object>> Toolbar { get; }
    }
}
