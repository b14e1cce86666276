using Briretec.Mos.Administrator.Mvvm.Common;

namespace Briretec.Mos.Administrator.Mvvm.Trees.ViewModel
{
    /// <summary>
    /// Tree node that shows its leaves as a list beside the tree.
    /// </summary>
    public interface IMonOrganizedNodeWithCollectionViewModel<out TCollectionViewModel> : IMonViewModelBase
    {
        TCollectionViewModel Collection { get; }
    }
}
