/*
 * Parameterless lazy tree node with no bound object and no parent.
 */
#pragma warning disable 1591
namespace Briretec.Mos.Administrator.Mvvm.Trees.ViewModel
{
    public class MonDesignLazyTreeItemViewModel : MonLazyTreeItemViewModelBase<IMonTreeItemViewModelBase>
    {
        public MonDesignLazyTreeItemViewModel() :
            base(null, null)
        { }
    }
}
