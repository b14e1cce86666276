using Briretec.Mos.Core.Scripts;

namespace Briretec.Mos.Administrator.Mvvm.Scripts.ViewModel
{
    /// <summary>
    /// Root of the expression tree; it has no parent and wraps the whole script manager.
    /// </summary>
    public sealed class MonRootExpressionGroupItemViewModel
        : MonExpressionGroupItemViewModelBase<MonExpressionGroupTreeViewModel, MonExpressionGroupItemViewModel, MonScriptManager>
    {
        /// <summary>
        /// The null second argument takes the place of the parent item that other nodes pass in.
        /// </summary>
        public MonRootExpressionGroupItemViewModel(MonExpressionGroupTreeViewModel bound)
            : base(bound, null)
        {
        }

        protected override MonExpressionGroupItemViewModel CreateItemViewModel(IMonExpressionGroup itemModel)
        {
            return new MonExpressionGroupItemViewModel(this, this);
        }
    }
}
