using System.Windows.Input;
using Briretec.Mos.Administrator.Mvvm.Common;

namespace Briretec.Mos.Administrator.Mvvm.Collection.ViewModel
{
    /// <summary>
    /// Editable list of items: the current item and the commands of the list.
    /// </summary>
    public interface IMonCollectionViewModelBase : IMonViewModelBase
    {
        IMonCollectionItemViewModelBase CurrentItem { get; set; }

        bool IsEditable { get; }

        ICommand CreateItemCommand { get; }

        ICommand DeleteItemsCommand { get; }

        ICommand CopyItemsCommand { get; }

        ICommand CutItemsCommand { get; }

        ICommand PasteItemsCommand { get; }

        void Populate();

        void Search();

        void SelectFirstOrNothing();
    }
}
