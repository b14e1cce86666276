using System.Windows.Input;

namespace Briretec.Mos.Administrator.Mvvm.Trees.ViewModel
{
    /// <summary>
    /// Tree node that creates, renames, cuts, copies, pastes and deletes its children.
    /// </summary>
    public interface IMonTreeEditableItemViewModelBase : IMonTreeItemViewModelBase
    {
        ICommand CreateTreeItemCommand { get; }

        ICommand DeleteFromParentCommand { get; }

        ICommand CopyTreeItemCommand { get; }

        ICommand CutTreeItemCommand { get; }

        ICommand PasteTreeItemCommand { get; }

        ICommand RenameTreeItemCommand { get; }
    }

    /// <summary>
    /// Editable tree node of a known model and bound.
    /// </summary>
    public interface IMonTreeEditableItemViewModel<out TBoundViewModel, out TModel> : IMonTreeEditableItemViewModelBase,
        IMonTreeItemViewModel<TBoundViewModel, TModel>
    {
    }
}
