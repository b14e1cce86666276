/*
 * Concrete tree node for expression groups that closes the generic base over itself, so the
 * child-creating factory yields nodes of this same type.
 */
using Briretec.Mos.Administrator.Mvvm.Trees.ViewModel;
using Briretec.Mos.Core.Scripts;

namespace Briretec.Mos.Administrator.Mvvm.Scripts.ViewModel
{
    public sealed class MonExpressionGroupItemViewModel
        : MonExpressionGroupItemViewModelBase<
            IMonTreeItemViewModel<Common.IMonViewModelBase, IMonExpressionGroup>, MonExpressionGroupItemViewModel,
            IMonExpressionGroup>
    {
        #region Constructors

        /// <summary>
        /// Both arguments go straight to the base constructor; this class keeps no state of its
        /// own.
        /// </summary>
        public MonExpressionGroupItemViewModel(
            IMonTreeItemViewModel<Common.IMonViewModelBase, IMonExpressionGroup> bound,
            IMonTreeItemViewModelBase parent) : base(bound, parent)
        {
        }


        #endregion

        #region Protected Methods Overrides

        protected override MonExpressionGroupItemViewModel CreateItemViewModel(IMonExpressionGroup itemModel)
        {
            // The new child gets this node as both its bound view model and its parent, which
            // places it directly under this node.
            return new MonExpressionGroupItemViewModel(this, this);
        }


        #endregion
    }
}
