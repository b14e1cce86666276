/*
 * Placeholder child shown while children load; its parent serves as both bound object and parent.
 */
#pragma warning disable 1591
namespace Briretec.Mos.Administrator.Mvvm.Trees.ViewModel
{
    public class MonLoaderTreeItemViewModel : MonLazyTreeItemViewModelBase<IMonTreeItemViewModelBase>
    {
        public MonLoaderTreeItemViewModel(IMonTreeItemViewModelBase parent) :
            base(parent, parent)
        { }
    }
}
