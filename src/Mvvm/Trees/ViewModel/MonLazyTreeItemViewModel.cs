/*
 * Ordinary lazy child node whose parent serves as both its bound object and its parent.
 */
#pragma warning disable 1591
namespace Briretec.Mos.Administrator.Mvvm.Trees.ViewModel
{
    public class MonLazyTreeItemViewModel : MonLazyTreeItemViewModelBase<IMonTreeItemViewModelBase>
    {
        public MonLazyTreeItemViewModel(IMonTreeItemViewModelBase parent) : 
            base(parent, parent)
        {
        }
    }
}
