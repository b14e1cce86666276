using System.Collections.Generic;
using System.Collections.ObjectModel;
using Briretec.Mos.Administrator.Mvvm.Common;

namespace Briretec.Mos.Administrator.Mvvm.Trees.ViewModel
{
    /// <summary>
    /// Tree: its root items, the selection and the current item.
    /// </summary>
    public interface IMonTreeViewModelBase : IMonViewModelBase
    {
        IEnumerable<IMonTreeItemViewModelBase> Items { get; }

        ObservableCollection<IMonTreeItemViewModelBase> SelectedItems { get; }

        IMonTreeItemViewModelBase CurrentItem { get; }

        void SelectItem(IMonTreeItemViewModelBase item);

        void Search();

        void Populate();
    }

    /// <summary>
    /// Tree of a known model.
    /// </summary>
    public interface IMonTreeViewModel<out TModel> : IMonTreeViewModelBase, IMonKnownViewModel<TModel>
    {
    }
}
