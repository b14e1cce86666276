using Briretec.Mos.Core.Tags;

namespace Briretec.Mos.Administrator.Mvvm.Tags.ViewModel
{
    /// <summary>
    /// Root of the tag tree: it wraps the tag manager, has no parent and builds the nodes of the
    /// top-level groups.
    /// </summary>
    public sealed class MonRootTagGroupItemViewModel
        : MonTagGroupItemViewModelBase<MonTagGroupTreeViewModel, MonTagGroupItemViewModel, MonTagManager>
    {
        public MonRootTagGroupItemViewModel(MonTagGroupTreeViewModel bound) : base(bound, null)
        {
        }

        protected override MonTagGroupItemViewModel CreateItemViewModel(IMonTagGroup itemModel)
        {
            return new MonTagGroupItemViewModel(this, this);
        }
    }
}
