using Briretec.Mos.Administrator.Mvvm.Trees.ViewModel;

namespace Briretec.Mos.Administrator.Mvvm.Selectors.ViewModel
{
    /// <summary>
    /// Tree shown by a selection dialog.
    /// </summary>
    public interface IMonSelectionTreeViewModel : IMonTreeViewModelBase
    {
        bool AllowSelection { get; }

        bool UseSubGroups { get; set; }

        bool ShowUseSubGroups { get; }
    }
}
