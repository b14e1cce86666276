/*
 * Supplies the generic organized collection with the two factories it needs for expressions. One
 * factory creates an empty item view model. The other wraps a given expression group in an
 * adapter.
 */
using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Scripts.Model;
using Briretec.Mos.Core.Scripts;

namespace Briretec.Mos.Administrator.Mvvm.Scripts.ViewModel
{
    public sealed class MonExpressionCollectionViewModel
        : MonOrganizedContextCollection<
            MonExpressionItemViewModel, IMonExpressionGroup, MonExpression, MonExpressionAdapter>
    {
        #region Protected Methods Overrides

        protected override MonExpressionItemViewModel CreateItemViewModel()
        {
            return new MonExpressionItemViewModel();
        }

        protected override MonExpressionAdapter CreateAdapter(IMonExpressionGroup model)
        {
            // A new adapter is built on each call, so each group passed in gets its own wrapper.
            return new MonExpressionAdapter(model);
        }


        #endregion
    }
}
