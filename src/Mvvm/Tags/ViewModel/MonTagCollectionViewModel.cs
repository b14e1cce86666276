using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
using Briretec.Mos.Core.Tags;

namespace Briretec.Mos.Administrator.Mvvm.Tags.ViewModel
{
    /// <summary>
    /// Supplies the base organized collection with its two factories, so every tag row and group
    /// adapter are of the tag-specific types.
    /// </summary>
    public sealed class MonTagCollectionViewModel
        : MonOrganizedContextCollection<MonTagItemViewModel, IMonTagGroup, MonTag, MonTagAdapter>
    {
        #region Protected Methods Overrides

        protected override MonTagItemViewModel CreateItemViewModel()
        {
            return new MonTagItemViewModel();
        }

        protected override MonTagAdapter CreateAdapter(IMonTagGroup model)
        {
            return new MonTagAdapter(model);
        }

        #endregion
    }
}
