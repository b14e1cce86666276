/*
 * Top-level lazy node bound to the tree view model, with no parent node.
 */
#pragma warning disable 1591
namespace Briretec.Mos.Administrator.Mvvm.Trees.ViewModel
{
    public class MonRootLazyTreeItemViewModel : MonLazyTreeItemViewModelBase<IMonTreeViewModelBase>
    {
        public MonRootLazyTreeItemViewModel(IMonTreeViewModelBase bound) : 
            base(bound, null)
        { }
    }
}
